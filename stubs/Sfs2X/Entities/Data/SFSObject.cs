// Stand-in for the SmartFoxServer 2X client (Sfs2X): a typed key/value object; it travels as a JSON object on the stand-in wire.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Sfs2X.Entities.Data
{
    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        /// <summary>Reads a JSON object: integers become Int (Long when too big), other numbers Double, objects SFSObject, arrays SFSArray.</summary>
        public static ISFSObject NewFromJsonData(string jsonStr) { return SFSJson.ParseObject(jsonStr); }

        public bool ContainsKey(string key) { return Values.ContainsKey(key); }
        public string[] GetKeys() { return Values.Keys.ToArray(); }
        public int Size() { return Values.Count; }
        public bool IsNull(string key) { object v; return !Values.TryGetValue(key, out v) || v == null; }

        public void PutNull(string key) { Values[key] = null; }
        public void PutBool(string key, bool val) { Values[key] = val; }
        public void PutInt(string key, int val) { Values[key] = val; }
        public void PutLong(string key, long val) { Values[key] = val; }
        public void PutFloat(string key, float val) { Values[key] = val; }
        public void PutDouble(string key, double val) { Values[key] = val; }
        public void PutUtfString(string key, string val) { Values[key] = val; }
        public void PutIntArray(string key, int[] val) { Values[key] = val; }
        public void PutSFSObject(string key, ISFSObject val) { Values[key] = val; }
        public void PutSFSArray(string key, ISFSArray val) { Values[key] = val; }

        object Get(string key) { object v; Values.TryGetValue(key, out v); return v; }

        public bool GetBool(string key) { return Convert.ToBoolean(Get(key), CultureInfo.InvariantCulture); }
        public int GetInt(string key) { return Convert.ToInt32(Get(key), CultureInfo.InvariantCulture); }
        public long GetLong(string key) { return Convert.ToInt64(Get(key), CultureInfo.InvariantCulture); }
        public double GetDouble(string key) { return Convert.ToDouble(Get(key), CultureInfo.InvariantCulture); }
        public string GetUtfString(string key) { return Get(key) as string; }
        public ISFSObject GetSFSObject(string key) { return Get(key) as ISFSObject; }
        public ISFSArray GetSFSArray(string key) { return Get(key) as ISFSArray; }

        public string ToJson() { return SFSJson.ToJson(this); }

        public override string ToString() { return ToJson(); }
    }
}
