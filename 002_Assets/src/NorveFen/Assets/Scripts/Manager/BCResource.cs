using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Studio.BC
{
    /// <summary>The game's assets. Local resources come from the Resources folder (Config/, Config/Global/, Localize/, Prefabs/&lt;Family&gt;/, Sounds/, Sprites/);
    /// the asset-bundle path (Resource != Local) is not written.</summary>
    public partial class BCResource
    {
        static BCResource _api;

        public static BCResource Api
        {
            get { return _api ?? (_api = new BCResource()); }
        }

        public GameObject RefManageUI { get; set; }
        public bool IsLocalResource { get; set; }
        /// <summary>While true, every loaded asset is also kept here until ClearAssetBundleCache.</summary>
        public bool IsCacheAsset { get; set; }
        public GameObject AtlasUI { get; set; }

        readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public IEnumerator Init(string assetBundleUrl, Action<bool> onHasChange, Action<string, string> onError) { throw new NotImplementedException(); }
        public IEnumerator UpdateAssetBundle(bool hasChange, Action<string, float, float> onProgress, Action<string, string> onError) { throw new NotImplementedException(); }
        public IEnumerator LoadAtlas(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }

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
            foreach (var asset in Resources.LoadAll<TextAsset>("Config/Global"))
            {
                results[asset.name] = asset.text;
            }
            if (onLoaded != null)
                onLoaded(results);
        }

        public IEnumerator LoadOnlineGlobalConfig(string name, Action<string, string> onLoaded) { throw new NotImplementedException(); }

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

        public IEnumerator LoadMGS(string path, string name, Action<TextAsset> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadMGPrefab(string path, string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }

        /// <summary>Forgets the assets kept while IsCacheAsset was on.</summary>
        public void ClearAssetBundleCache(bool unloadAllLoadedObjects)
        {
            _cache.Clear();
        }

        IEnumerator LoadPrefab(string family, string name, Action<GameObject> onLoaded)
        {
            var prefab = Load<GameObject>("Prefabs/" + family + "/" + name);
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
            if (_cache.TryGetValue(key, out cached) && cached != null)
                return cached as T;
            var asset = Resources.Load<T>(path);
            if (asset != null && IsCacheAsset)
                _cache[key] = asset;
            return asset;
        }
    }
}
