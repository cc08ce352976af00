// Stand-in for the SmartFoxServer 2X client (Sfs2X): a typed list; it travels as a JSON array on the stand-in wire.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        internal readonly List<object> Values = new List<object>();

        public static SFSArray NewInstance() { return new SFSArray(); }

        public void AddNull() { Values.Add(null); }
        public void AddBool(bool val) { Values.Add(val); }
        public void AddInt(int val) { Values.Add(val); }
        public void AddLong(long val) { Values.Add(val); }
        public void AddFloat(float val) { Values.Add(val); }
        public void AddDouble(double val) { Values.Add(val); }
        public void AddUtfString(string val) { Values.Add(val); }
        public void AddSFSObject(ISFSObject val) { Values.Add(val); }
        public void AddSFSArray(ISFSArray val) { Values.Add(val); }

        public string ToJson() { return SFSJson.ToJson(this); }

        public override string ToString() { return ToJson(); }
    }
}
