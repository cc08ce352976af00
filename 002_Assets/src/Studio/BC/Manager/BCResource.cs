/*
 * Finds every asset by a folder path, either in the Resources folder or in a cached asset bundle,
 * as IsLocalResource picks. Init reads the server's bundle list and reports whether any bundle
 * needs downloading. UpdateAssetBundle then fetches those bundles into the persistent cache and
 * records each one's hash. Every typed loader goes through Load, which opens the needed bundle on
 * first use, keeps it open, and can also keep the asset while IsCacheAsset is on. The loaders are
 * iterators: they call back during the first step and finish at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace Studio.BC
{
    /// <summary>The game's assets (Atlas/, Config/, Config/Global/, Localize/, Prefabs/&lt;Family&gt;/, Sounds/, Sprites/, &lt;MGName&gt;/): local resources
    /// come from the Resources folder; otherwise from asset bundles, one per folder, named by its path in lower case with '_' for '/',
    /// downloaded from the server into the cache when its hash in the server's list differs from the cached one.</summary>
    public class BCResource
    {
        static BCResource _api;

        public static BCResource Api
        {
            // Created on first access and shared by every caller.
            get { return _api ?? (_api = new BCResource()); }
        }

        public GameObject RefManageUI { get; set; }
        /// <summary>
        /// Chosen in Load: true reads through Resources.Load, false reads from a downloaded bundle.
        /// </summary>
        public bool IsLocalResource { get; set; }
        /// <summary>While true, every loaded asset is also kept here until ClearAssetBundleCache.</summary>
        public bool IsCacheAsset { get; set; }
        public GameObject AtlasUI { get; set; }

        /// <summary>
        /// Keyed by "TypeName:path", so one path loaded as two types is kept twice.
        /// </summary>
        readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        /// <summary>
        /// One file name serves both the server's list and the cached list in BundleCache.
        /// </summary>
        const string BundleListName = "bundles.json";
        /// <summary>
        /// Prefix that Download joins directly with a file name, so it must end with a separator.
        /// </summary>
        string _bundleUrl;
        /// <summary>The server's bundles: name → hash.</summary>
        readonly Dictionary<string, string> _serverBundles = new Dictionary<string, string>();
        /// <summary>
        /// Bundles opened so far, by bundle name; they stay open until ClearAssetBundleCache.
        /// </summary>
        readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();

        static string BundleCache
        {
            get { return Path.Combine(Application.persistentDataPath, "AssetBundles"); }
        }

        /// <summary>Reads the server's list of bundles; onHasChange tells whether a bundle is missing from the cache or differs.</summary>
        public IEnumerator Init(string assetBundleUrl, Action<bool> onHasChange, Action<string, string> onError)
        {
            // Unloads any open bundles, and the objects loaded from them, before the list is read
            // again.
            ClearAssetBundleCache(true);
            _bundleUrl = assetBundleUrl;
            _serverBundles.Clear();
            // Each value of the list is kept as its string, the hash. If the download fails,
            // onError is called, the list stays empty and the change check reports false.
            yield return Download(BundleListName, data =>
            {
                foreach (var bundle in Utils.JsonToDictionary(Encoding.UTF8.GetString(data)))
                    _serverBundles[bundle.Key] = bundle.Value.ToString();
            }, onError);
            if (onHasChange != null)
                onHasChange(ChangedBundles().Count > 0);
        }

        /// <summary>Downloads each changed bundle into the cache; the cached list records a bundle's hash once it is there.</summary>
        public IEnumerator UpdateAssetBundle(bool hasChange, Action<string, float, float> onProgress, Action<string, string> onError)
        {
            if (!hasChange)
                yield break;
            var changed = ChangedBundles();
            // The cached list is read once and rewritten after each bundle, so an interrupted
            // update keeps the hashes of the bundles already written.
            var cached = CachedBundles();
            Directory.CreateDirectory(BundleCache);
            for (int i = 0; i < changed.Count; i++)
            {
                string name = changed[i];
                yield return Download(name, data =>
                {
                    // The file is written before its hash is recorded, so the list never names a
                    // bundle that isn't on disk.
                    File.WriteAllBytes(Path.Combine(BundleCache, name), data);
                    cached[name] = _serverBundles[name];
                    File.WriteAllText(Path.Combine(BundleCache, BundleListName), Utils.DictionaryToJson(cached));
                }, onError);
                // Reported after every bundle, failed ones too, as its position and the total; for
                // example, three changed bundles report 1/3, 2/3, then 3/3.
                if (onProgress != null)
                    onProgress(name, i + 1, changed.Count);
            }
        }

        public IEnumerator LoadAtlas(string name, Action<GameObject> onLoaded)
        {
            if (onLoaded != null)
                onLoaded(Load<GameObject>("Atlas/" + name));
            yield break;
        }

        /// <summary>The text of Config/&lt;name&gt; (null when missing).</summary>
        public IEnumerator LoadConfig(string name, Action<string> onLoaded)
        {
            var asset = Load<TextAsset>("Config/" + name);
            if (onLoaded != null)
                onLoaded(asset != null ? asset.text : null);
            yield break;
        }

        /// <summary>Every text asset of Config/Global, by asset name; synchronous.</summary>
        public void LoadLocalGlobalConfig(Action<Dictionary<string, string>> onLoaded)
        {
            var results = new Dictionary<string, string>();
            // Resources.LoadAll takes every text asset under that folder, and the results are
            // keyed by asset name.
            foreach (var asset in Resources.LoadAll<TextAsset>("Config/Global"))
            {
                results[asset.name] = asset.text;
            }
            if (onLoaded != null)
                onLoaded(results);
        }

        /// <summary>The text of Config/Global/&lt;name&gt; ("_global" lists the others in "data").</summary>
        public IEnumerator LoadOnlineGlobalConfig(string name, Action<string, string> onLoaded)
        {
            var asset = Load<TextAsset>("Config/Global/" + name);
            if (onLoaded != null)
                onLoaded(name, asset != null ? asset.text : null);
            yield break;
        }

        public IEnumerator LoadEffect(string name, Action<GameObject> onLoaded) { return LoadPrefab("Effects", name, onLoaded); }
        public IEnumerator LoadFish(string name, Action<GameObject> onLoaded) { return LoadPrefab("Fish", name, onLoaded); }
        public IEnumerator LoadFishPath(string name, Action<GameObject> onLoaded) { return LoadPrefab("FishPath", name, onLoaded); }
        public IEnumerator LoadGuns(string name, Action<GameObject> onLoaded) { return LoadPrefab("Guns", name, onLoaded); }
        public IEnumerator LoadWings(string name, Action<GameObject> onLoaded) { return LoadPrefab("Wings", name, onLoaded); }
        public IEnumerator LoadSkill(string name, Action<GameObject> onLoaded) { return LoadPrefab("Skills", name, onLoaded); }
        public IEnumerator LoadEmotions(string name, Action<GameObject> onLoaded) { return LoadPrefab("Emotions", name, onLoaded); }
        public IEnumerator LoadBullets(string name, Action<GameObject> onLoaded) { return LoadPrefab("Bullets", name, onLoaded); }
        public IEnumerator LoadBulletNet(string name, Action<GameObject> onLoaded) { return LoadPrefab("Nets", name, onLoaded); }
        /// <summary>The lobby button icons (BCCache.GetButtonPrefabAsync).</summary>
        public IEnumerator LoadButton(string name, Action<GameObject> onLoaded) { return LoadPrefab("Buttons", name, onLoaded); }

        public IEnumerator LoadAudioClip(string name, Action<AudioClip> onLoaded)
        {
            var clip = Load<AudioClip>("Sounds/" + name);
            // Logs a missing clip but still calls back, then with null.
            if (clip == null)
                DebugX.LogWarning("BCResource: no sound " + name);
            if (onLoaded != null)
                onLoaded(clip);
            yield break;
        }

        /// <summary>The text of Localize/&lt;name&gt; (e.g. "localize.vn"), null when missing.</summary>
        public IEnumerator LoadLocalize(string name, Action<string> onLoaded)
        {
            var asset = Load<TextAsset>("Localize/" + name);
            if (onLoaded != null)
                onLoaded(asset != null ? asset.text : null);
            yield break;
        }

        public IEnumerator LoadAsset2D(string name, Action<Sprite> onLoaded)
        {
            var sprite = Load<Sprite>("Sprites/" + name);
            if (onLoaded != null)
                onLoaded(sprite);
            yield break;
        }

        /// <summary>A minigame module's bytes (&lt;MGName&gt;/&lt;name&gt;).</summary>
        public IEnumerator LoadMGS(string path, string name, Action<TextAsset> onLoaded)
        {
            // path is used as given; it must contain a '/' when assets come from bundles.
            if (onLoaded != null)
                onLoaded(Load<TextAsset>(path));
            yield break;
        }

        /// <summary>A minigame's popup (&lt;MGName&gt;/prefabs/&lt;name&gt;).</summary>
        public IEnumerator LoadMGPrefab(string path, string name, Action<GameObject> onLoaded)
        {
            if (onLoaded != null)
                onLoaded(Load<GameObject>(path));
            yield break;
        }

        /// <summary>Forgets the assets kept while IsCacheAsset was on and unloads the bundles.</summary>
        public void ClearAssetBundleCache(bool unloadAllLoadedObjects)
        {
            _cache.Clear();
            foreach (var bundle in _bundles.Values)
                bundle.Unload(unloadAllLoadedObjects);
            _bundles.Clear();
        }

        IEnumerator Download(string name, Action<byte[]> onLoaded, Action<string, string> onError)
        {
            // The request is disposed once the download ends, whether it succeeded or not.
            using (var request = UnityWebRequest.Get(_bundleUrl + name))
            {
                yield return request.SendWebRequest();
                // On failure onLoaded is not called, so nothing is written or parsed for that
                // name.
                if (request.result == UnityWebRequest.Result.Success)
                    onLoaded(request.downloadHandler.data);
                else if (onError != null)
                    onError(name, request.error);
            }
        }

        Dictionary<string, object> CachedBundles()
        {
            string file = Path.Combine(BundleCache, BundleListName);
            // With no cached list, every server bundle counts as changed.
            return File.Exists(file) ? Utils.JsonToDictionary(File.ReadAllText(file)) : new Dictionary<string, object>();
        }

        List<string> ChangedBundles()
        {
            var cached = CachedBundles();
            var changed = new List<string>();
            foreach (var bundle in _serverBundles)
            {
                // Hashes are compared as strings. A bundle listed only in the cache is ignored.
                if (Utils.Get<string>(cached, bundle.Key) != bundle.Value)
                    changed.Add(bundle.Key);
            }
            return changed;
        }

        T LoadFromBundle<T>(string path) where T : Object
        {
            // The path must contain a '/', or Substring throws ArgumentOutOfRangeException. For
            // example, "Prefabs/Fish/Shark" gives bundle "prefabs_fish" and asset "Shark".
            int slash = path.LastIndexOf('/');
            string name = path.Substring(0, slash).ToLowerInvariant().Replace('/', '_');
            AssetBundle bundle;
            if (!_bundles.TryGetValue(name, out bundle))
            {
                string file = Path.Combine(BundleCache, name);
                // A bundle that was never downloaded gives null, and the file is checked again on
                // the next call.
                if (!File.Exists(file))
                    return null;
                bundle = _bundles[name] = AssetBundle.LoadFromFile(file);
            }
            // The asset is looked up by the last path segment within its folder's bundle.
            return bundle.LoadAsset<T>(path.Substring(slash + 1));
        }

        IEnumerator LoadPrefab(string family, string name, Action<GameObject> onLoaded)
        {
            var prefab = Load<GameObject>("Prefabs/" + family + "/" + name);
            // Logs a missing prefab but still calls back, then with null.
            if (prefab == null)
                DebugX.LogWarning("BCResource: no prefab " + family + "/" + name);
            if (onLoaded != null)
                onLoaded(prefab);
            yield break;
        }

        T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object cached;
            // A kept asset that Unity has since destroyed compares equal to null, so it is loaded
            // again.
            if (_cache.TryGetValue(key, out cached) && cached != null)
                return cached as T;
            var asset = IsLocalResource ? Resources.Load<T>(path) : LoadFromBundle<T>(path);
            // Assets are kept only while IsCacheAsset is on; a null result is never kept.
            if (asset != null && IsCacheAsset)
                _cache[key] = asset;
            return asset;
        }
    }
}
