// Stand-in for UnityEngine.Resources: loads the game's Resources/ folder from the build output (prefab files, text assets, blank art placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };

        /// <summary>The Resources folder: next to the program, as the build copies it.</summary>
        static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var key = systemTypeInstance.Name + ":" + path;
            if (loaded.TryGetValue(key, out var cached) && cached != null) return cached;
            var asset = LoadFile(path, systemTypeInstance);
            if (asset != null) loaded[key] = asset;
            return asset;
        }

        static Object LoadFile(string path, Type type)
        {
            var file = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(file);
            string name = Path.GetFileName(path);
            bool exists = Directory.Exists(dir) && Directory.EnumerateFiles(dir, name + ".*").Any();
            return Build(name, type, ext => File.Exists(file + ext) ? File.ReadAllBytes(file + ext) : null, exists);
        }

        /// <summary>The asset NAME of the given type from its files (read gives the bytes of NAME + extension, or null), as Load builds it
        /// from Resources/ and AssetBundle from a bundle; exists tells whether any file of that name is there.</summary>
        internal static Object Build(string name, Type type, Func<string, byte[]> read, bool exists)
        {
            var prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? read(".prefab") : null;
            if (prefab != null)
            {
                var go = PrefabLoader.Load(Encoding.UTF8.GetString(prefab), name);
                return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (var ext in textExtensions)
                    if (read(ext) is byte[] text) return new TextAsset(text) { name = name };
            if (!exists) return null;
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct()
                .Select(n => Load<T>(Path.Combine(path, n))).Where(a => a != null).ToArray();
        }

        /// <summary>The stand-in holds no native memory: the operation is done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
