// Stand-in for the SmartFoxServer 2X client (Sfs2X): a typed list.
namespace Sfs2X.Entities.Data
{
    public interface ISFSArray
    {
        void AddNull();
        void AddBool(bool val);
        void AddInt(int val);
        void AddLong(long val);
        void AddFloat(float val);
        void AddDouble(double val);
        void AddUtfString(string val);
        void AddSFSObject(ISFSObject val);
        void AddSFSArray(ISFSArray val);
    }
}
