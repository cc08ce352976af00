// Stand-in for the game's asset servers: the asset bundles (one zip archive per folder of the game's Resources, listed with
// their hashes in bundles.json) and the 2D resources that DynamicResource loads (each file of Resources, listed with its
// signature in map.unity3d).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace GameServer
{
    public class AssetFiles
    {
        public readonly string Folder;
        /// <summary>Bundle name (the folder's path in lower case, '_' for '/') → its folder.</summary>
        readonly Dictionary<string, string> folders = new Dictionary<string, string>();
        readonly Dictionary<string, byte[]> bundles = new Dictionary<string, byte[]>();
        readonly Dictionary<string, int> builds = new Dictionary<string, int>();
        /// <summary>Bundles whose downloads fail; while it holds "map.unity3d", the resources' map is served empty.</summary>
        public readonly HashSet<string> Broken = new HashSet<string>();
        /// <summary>The bundles and resources downloaded, in order.</summary>
        public readonly List<string> Downloads = new List<string>();

        public AssetFiles(string folder = null)
        {
            Folder = folder ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(Folder)) return;
            foreach (var dir in Directory.GetDirectories(Folder, "*", SearchOption.AllDirectories).Where(d => Directory.GetFiles(d).Length > 0))
            {
                var name = Path.GetRelativePath(Folder, dir).Replace('\\', '/').ToLowerInvariant().Replace('/', '_');
                folders[name] = dir;
                builds[name] = 0;
                bundles[name] = Build(name);
            }
        }

        /// <summary>Publishes a new build of the bundle from its folder; a broken one fails to download until it is published again.</summary>
        public void Publish(string name, bool broken)
        {
            lock (bundles)
            {
                if (!folders.ContainsKey(name)) throw new ArgumentException("No bundle " + name + "; bundles: " + string.Join(", ", folders.Keys.OrderBy(k => k)));
                builds[name]++;
                bundles[name] = Build(name);
                if (broken) Broken.Add(name);
                else Broken.Remove(name);
            }
        }

        /// <summary>The folder's files, entries in name order with a fixed date so that a build of the same files is the same archive;
        /// Config/Global also gets _global.json, the list of its configs. A new build carries its number as the archive's comment.</summary>
        byte[] Build(string name)
        {
            var memory = new MemoryStream();
            using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
            {
                var files = Directory.GetFiles(folders[name]).OrderBy(f => f, StringComparer.Ordinal).ToList();
                foreach (var file in files) Add(zip, Path.GetFileName(file), File.ReadAllBytes(file));
                if (name == "config_global")
                    Add(zip, "_global.json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { data = files.Select(Path.GetFileNameWithoutExtension) })));
                if (builds[name] > 0) zip.Comment = "build " + builds[name];
            }
            return memory.ToArray();
        }

        static void Add(ZipArchive zip, string name, byte[] data)
        {
            var entry = zip.CreateEntry(name);
            entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
            using (var stream = entry.Open()) stream.Write(data, 0, data.Length);
        }

        static string Hash(byte[] data) { return Convert.ToHexString(SHA1.HashData(data)).ToLowerInvariant(); }

        /// <summary>Answers /assetbundle/bundles.json, /assetbundle/NAME, /resource/map.unity3d and /resource/PATH; false for other paths.</summary>
        public bool Serve(HttpListenerContext ctx, string path)
        {
            byte[] answer = null;
            int status = 200;
            lock (bundles)
            {
                if (path == "/assetbundle/bundles.json") answer = Json(bundles.ToDictionary(b => b.Key, b => Hash(b.Value)));
                else if (path.StartsWith("/assetbundle/"))
                {
                    var name = path.Substring("/assetbundle/".Length);
                    Downloads.Add(name);
                    if (Broken.Contains(name)) status = 500;
                    else if (!bundles.TryGetValue(name, out answer)) status = 404;
                }
                else if (path == "/resource/map.unity3d")
                    answer = Broken.Contains("map.unity3d") ? null : Json(Directory.GetFiles(Folder, "*", SearchOption.AllDirectories).ToDictionary(f => Path.GetRelativePath(Folder, f).Replace('\\', '/'), f => Hash(File.ReadAllBytes(f))));
                else if (path.StartsWith("/resource/"))
                {
                    Downloads.Add(path.Substring("/resource/".Length));
                    var file = Path.GetFullPath(Path.Combine(Folder, path.Substring("/resource/".Length)));
                    if (file.StartsWith(Path.GetFullPath(Folder)) && File.Exists(file)) answer = File.ReadAllBytes(file);
                    else status = 404;
                }
                else return false;
            }
            answer = answer ?? new byte[0];
            ctx.Response.StatusCode = status;
            ctx.Response.ContentLength64 = answer.Length;
            ctx.Response.OutputStream.Write(answer, 0, answer.Length);
            ctx.Response.Close();
            return true;
        }

        static byte[] Json(object value) { return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)); }
    }
}
