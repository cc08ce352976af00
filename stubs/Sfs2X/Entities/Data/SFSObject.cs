// Stand-in for the SmartFoxServer 2X client (Sfs2X): a typed key/value object; it travels as a JSON object on the stand-in wire.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Unlike Sfs2X's SFSObject, this stub has no getters such as GetInt; stored values sit untyped
    /// in Values.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        public void PutNull(string key) { Values[key] = null; }
        public void PutBool(string key, bool val) { Values[key] = val; }
        public void PutInt(string key, int val) { Values[key] = val; }
        public void PutLong(string key, long val) { Values[key] = val; }
        public void PutFloat(string key, float val) { Values[key] = val; }
        public void PutDouble(string key, double val) { Values[key] = val; }
        public void PutUtfString(string key, string val) { Values[key] = val; }
        public void PutSFSObject(string key, ISFSObject val) { Values[key] = val; }
        public void PutSFSArray(string key, ISFSArray val) { Values[key] = val; }

        public string ToJson() { return SFSJson.ToJson(this); }

        public override string ToString() { return ToJson(); }
    }
}
