using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCResource
    {
        static BCResource _api;

        public static BCResource Api
        {
            get { return _api ?? (_api = new BCResource()); }
        }

        public GameObject RefManageUI { get; set; }
        public bool IsLocalResource { get; set; }
        public bool IsCacheAsset { get; set; }
        public GameObject AtlasUI { get; set; }

        public IEnumerator Init(string assetBundleUrl, Action<bool> onHasChange, Action<string, string> onError) { throw new NotImplementedException(); }
        public IEnumerator UpdateAssetBundle(bool hasChange, Action<string, float, float> onProgress, Action<string, string> onError) { throw new NotImplementedException(); }
        public IEnumerator LoadAtlas(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadConfig(string name, Action<string> onLoaded) { throw new NotImplementedException(); }
        public void LoadLocalGlobalConfig(Action<Dictionary<string, string>> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadOnlineGlobalConfig(string name, Action<string, string> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadEffect(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadFish(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadFishPath(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadGuns(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadWings(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadSkill(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadEmotions(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadBullets(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadBulletNet(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadAudioClip(string name, Action<AudioClip> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadLocalize(string name, Action<string> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadAsset2D(string name, Action<Sprite> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadMGS(string path, string name, Action<TextAsset> onLoaded) { throw new NotImplementedException(); }
        public IEnumerator LoadMGPrefab(string path, string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public void ClearAssetBundleCache(bool unloadAllLoadedObjects) { throw new NotImplementedException(); }
    }
}
