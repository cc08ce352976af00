// Stand-in for UnityEngine.SceneManagement: scenes are not written, so a loaded scene is empty; loads raise the scene events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> loaded = new List<Scene>();
        static int nextHandle;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return loaded.Count > 0 ? loaded[0] : default(Scene); }
        public static Scene GetSceneByName(string name) { return loaded.FirstOrDefault(s => s.name == name); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// This stub destroys the old roots, adds the scene and raises the scene events at once,
        /// unlike Unity, where LoadScene finishes in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in GameObject.roots.ToArray()) if (!root.dontDestroy) Object.Destroy(root);
                foreach (var s in loaded.ToArray()) { loaded.Remove(s); sceneUnloaded?.Invoke(s); }
            }
            var scene = new Scene { handle = ++nextHandle, name = sceneName };
            loaded.Add(scene);
            sceneLoaded?.Invoke(scene, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
        }

        /// <summary>Loads on the next frame, as Unity's async load does; the operation completes then.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            UnityStandIn.Player.Post(() => { LoadScene(sceneName, mode); op.Complete(); });
            return op;
        }

        /// <summary>Host: forgets the loaded scenes (the host builds the first scene itself).</summary>
        internal static void Reset() { loaded.Clear(); }
    }
}
