using System;
using System.Collections.Generic;

namespace Studio.Resource2D
{
    public static partial class GRUtils2
    {
        public static string GetCachePath() { throw new NotImplementedException(); }
        public static byte[] CopyBytes(byte[] source) { throw new NotImplementedException(); }
        public static string DecryptText(byte[] content, bool needDecrypt) { throw new NotImplementedException(); }
        public static Dictionary<string, AGameResource> ParseConfig(string json) { throw new NotImplementedException(); }
        public static void WriteFile(byte[] data, string path, bool overwrite) { throw new NotImplementedException(); }
        public static string GetExtension(string id) { throw new NotImplementedException(); }
        public static string[] Extensions(GRType type) { throw new NotImplementedException(); }
        public static string Join(string[] values, string separator) { throw new NotImplementedException(); }
    }
}
