// Stand-in for UnityEngine.Application: paths and settings the host sets, URLs opened are recorded, LoadLevel goes through a host hook.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

    public static class Application
    {
        static string dataRoot;

        /// <summary>Where PlayerPrefs and cached files live; the host sets it (tests use a fresh folder).</summary>
        public static string persistentDataPath
        {
            get { return dataRoot ?? (dataRoot = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bc-standin")); }
            set { dataRoot = value; PlayerPrefs.Reload(); }
        }
        public static string streamingAssetsPath { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>Every URL the game asked to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); }

        /// <summary>Set by the host: rebuilds a scene by name (scenes are not written; the first scene is built in code).</summary>
        public static Action<string> LoadLevelHook;
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name)
        {
            if (LoadLevelHook == null) throw new InvalidOperationException("No host hook to load scene " + name);
            LoadLevelHook(name);
        }

        public static bool QuitRequested { get; internal set; }
        public static void Quit() { QuitRequested = true; }
    }
}
