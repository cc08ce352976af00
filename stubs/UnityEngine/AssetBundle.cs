// Stand-in for UnityEngine.AssetBundle: a bundle file is a zip archive of asset files in the form Resources/ holds them
// (prefab files, text assets, blank art); its assets are built as Resources.Load builds them.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public static AssetBundle LoadFromFile(string path)
        {
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            using (var zip = ZipFile.OpenRead(path))
                foreach (var entry in zip.Entries)
                    using (var stream = entry.Open())
                    {
                        var data = new MemoryStream();
                        stream.CopyTo(data);
                        bundle.files[entry.FullName] = data.ToArray();
                    }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            bool exists = files.Keys.Any(f => Path.GetFileNameWithoutExtension(f) == name);
            return Resources.Build(name, typeof(T), ext => files.TryGetValue(name + ext, out var data) ? data : null, exists) as T;
        }

        public void Unload(bool unloadAllLoadedObjects) { files.Clear(); }
    }
}
