// Stand-in for the SmartFoxServer 2X client (Sfs2X): a typed key/value object.
namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        void PutNull(string key);
        void PutBool(string key, bool val);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutFloat(string key, float val);
        void PutDouble(string key, double val);
        void PutUtfString(string key, string val);
        void PutSFSObject(string key, ISFSObject val);
        void PutSFSArray(string key, ISFSArray val);
        string ToJson();
    }
}
