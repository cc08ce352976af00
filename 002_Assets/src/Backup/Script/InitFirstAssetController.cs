/*
 * Lazily created singleton whose one property returns the 2D asset folder under
 * persistentDataPath, creating the folder on each read.
 */
using System;
using System.IO;
using UnityEngine;

namespace Studio.BC
{
    public class InitFirstAssetController
    {
        const string Asset2DFolder = "Asset2D";

        static InitFirstAssetController _api;

        public static InitFirstAssetController Api
        {
            get { return _api ?? (_api = new InitFirstAssetController()); }
        }

        /// <summary>The local folder of the 2D assets under persistentDataPath (with a trailing '/'), created if missing; empty when it can't be created.</summary>
        public string LocalUrlAsset2D
        {
            get
            {
                try
                {
                    string path = Path.Combine(Application.persistentDataPath, Asset2DFolder);
                    // CreateDirectory does nothing when the folder already exists, so every read
                    // of the property can safely call it again.
                    Directory.CreateDirectory(path);
                    // A forward slash is appended so callers can append a file name directly;
                    // Path.Combine itself used the platform separator.
                    return path + "/";
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
                {
                    DebugX.LogError("InitFirstAssetController: can't create the 2D asset folder: " + e.Message);
                    // Callers then get an empty string, so a file name appended to it stays a bare
                    // relative name.
                    return string.Empty;
                }
            }
        }
    }
}
