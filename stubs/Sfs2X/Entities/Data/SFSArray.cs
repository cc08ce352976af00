// Stand-in for the SmartFoxServer 2X client (Sfs2X): a typed list; it travels as a JSON array on the stand-in wire.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        internal readonly List<object> Values = new List<object>();

        public static SFSArray NewInstance() { return new SFSArray(); }

        public int Size() { return Values.Count; }
        public bool IsNull(int index) { return Values[index] == null; }

        public void AddNull() { Values.Add(null); }
        public void AddBool(bool val) { Values.Add(val); }
        public void AddInt(int val) { Values.Add(val); }
        public void AddLong(long val) { Values.Add(val); }
        public void AddFloat(float val) { Values.Add(val); }
        public void AddDouble(double val) { Values.Add(val); }
        public void AddUtfString(string val) { Values.Add(val); }
        public void AddSFSObject(ISFSObject val) { Values.Add(val); }
        public void AddSFSArray(ISFSArray val) { Values.Add(val); }

        public bool GetBool(int index) { return Convert.ToBoolean(Values[index], CultureInfo.InvariantCulture); }
        public int GetInt(int index) { return Convert.ToInt32(Values[index], CultureInfo.InvariantCulture); }
        public long GetLong(int index) { return Convert.ToInt64(Values[index], CultureInfo.InvariantCulture); }
        public double GetDouble(int index) { return Convert.ToDouble(Values[index], CultureInfo.InvariantCulture); }
        public string GetUtfString(int index) { return Values[index] as string; }
        public ISFSObject GetSFSObject(int index) { return Values[index] as ISFSObject; }
        public ISFSArray GetSFSArray(int index) { return Values[index] as ISFSArray; }

        public string ToJson() { return SFSJson.ToJson(this); }

        public override string ToString() { return ToJson(); }
    }
}
