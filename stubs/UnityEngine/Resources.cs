// Stand-in for UnityEngine.Resources: loads the game's Resources/ folder from the build output (prefab files, text assets, blank art placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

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
            string name = Path.GetFileName(path);
            if ((type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab"))
            {
                var go = PrefabLoader.Load(file + ".prefab", name);
                return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (var ext in textExtensions)
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext)) { name = name };
            var dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir, Path.GetFileName(file) + ".*").Any()) return null;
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
