using System;

namespace Studio
{
    public static partial class Loader
    {
        public static void Init()
        {
            throw new NotImplementedException();
        }

        public static LoaderItem<string> Post(string url)
        {
            throw new NotImplementedException();
        }

        public static LoaderItem<byte[]> LoadBinary(string url)
        {
            throw new NotImplementedException();
        }
    }
}
