// Stand-in for UnityEngine.Application: paths and settings the host sets, URLs opened are recorded, LoadLevel goes through a host hook.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, Vietnamese = 39, Unknown = 42 }

    public static class Application
    {
        static string dataRoot;

        /// <summary>Where PlayerPrefs and cached files live; the host sets it (tests use a fresh folder).</summary>
        public static string persistentDataPath
        {
            get { return dataRoot ?? (dataRoot = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bc-standin")); }
            set { dataRoot = value; PlayerPrefs.Reload(); }
        }
        public static string temporaryCachePath { get { return System.IO.Path.Combine(persistentDataPath, "cache"); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; set; } = "com.studio.bc";
        public static string productName { get; set; } = "BC";
        public static string companyName { get; set; } = "Studio";
        public static string unityVersion { get { return "2019.4.0f1"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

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

        public static bool QuitRequested { get; private set; }
        public static void Quit() { QuitRequested = true; }
    }
}
