using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCCache
    {
        static BCCache _api;

        public static BCCache Api
        {
            get { return _api ?? (_api = new BCCache()); }
        }

        public DataConfigManager DataConfig { get; private set; }

        public void Init()
        {
            throw new NotImplementedException();
        }

        public void SaveEffect(GameObject go) { throw new NotImplementedException(); }
        public void SaveFish(GameObject go) { throw new NotImplementedException(); }
        public void SaveCache(GameObject go) { throw new NotImplementedException(); }
        public void SaveGun(GameObject go) { throw new NotImplementedException(); }
        public void SaveWing(GameObject go) { throw new NotImplementedException(); }
        public void SaveSkill(GameObject go) { throw new NotImplementedException(); }
        public void SaveEmotion(GameObject go) { throw new NotImplementedException(); }
        public void SaveBullet(GameObject go) { throw new NotImplementedException(); }
        public void SaveNet(GameObject go) { throw new NotImplementedException(); }

        public void GetButtonPrefabAsync(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public void GetEffectPrefabAsync(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public void GetGunPrefabAsync(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public void GetBulletPrefabAsync(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public void GetNetPrefabAsync(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public void GetPrefabWingAsync(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
        public void GetFishPrefabAsync(string name, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
    }
}
