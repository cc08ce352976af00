/*
 * Holds the session's config and loaded prefabs, one dictionary per prefab family, through a
 * single lazily created instance. Init replaces the config and empties every family. Save methods
 * add prefabs under their object names. The Get methods answer from a family's dictionary, or on a
 * miss start that family's BCResource loader and keep what it returns. For example, BCFishPath's
 * GetFishPrefabAsync goes through LoadFish to Prefabs/Fish/<name>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The config store of the session and the loaded prefabs, kept by name per family.</summary>
    public class BCCache
    {
        static BCCache _api;

        public static BCCache Api
        {
            // Created on first access. DataConfig stays null until Init runs.
            get { return _api ?? (_api = new BCCache()); }
        }

        public DataConfigManager DataConfig { get; private set; }

        readonly Dictionary<string, GameObject> _effects = new Dictionary<string, GameObject>();
        readonly Dictionary<string, GameObject> _fish = new Dictionary<string, GameObject>();
        readonly Dictionary<string, GameObject> _fishPaths = new Dictionary<string, GameObject>();
        readonly Dictionary<string, GameObject> _guns = new Dictionary<string, GameObject>();
        readonly Dictionary<string, GameObject> _wings = new Dictionary<string, GameObject>();
        readonly Dictionary<string, GameObject> _skills = new Dictionary<string, GameObject>();
        readonly Dictionary<string, GameObject> _emotions = new Dictionary<string, GameObject>();
        readonly Dictionary<string, GameObject> _bullets = new Dictionary<string, GameObject>();
        readonly Dictionary<string, GameObject> _nets = new Dictionary<string, GameObject>();
        /// <summary>
        /// Button prefabs have no Save method here and are only filled through
        /// GetButtonPrefabAsync.
        /// </summary>
        readonly Dictionary<string, GameObject> _buttons = new Dictionary<string, GameObject>();

        /// <summary>A fresh config store, and no prefab kept (runs on every boot).</summary>
        public void Init()
        {
            DataConfig = new DataConfigManager();
            _effects.Clear();
            _fish.Clear();
            _fishPaths.Clear();
            _guns.Clear();
            _wings.Clear();
            _skills.Clear();
            _emotions.Clear();
            _bullets.Clear();
            _nets.Clear();
            _buttons.Clear();
        }

        public void SaveEffect(GameObject go) { Save(_effects, go); }
        public void SaveFish(GameObject go) { Save(_fish, go); }
        /// <summary>Keeps a fish path prefab.</summary>
        public void SaveCache(GameObject go) { Save(_fishPaths, go); }
        public void SaveGun(GameObject go) { Save(_guns, go); }
        public void SaveWing(GameObject go) { Save(_wings, go); }
        public void SaveSkill(GameObject go) { Save(_skills, go); }
        public void SaveEmotion(GameObject go) { Save(_emotions, go); }
        public void SaveBullet(GameObject go) { Save(_bullets, go); }
        public void SaveNet(GameObject go) { Save(_nets, go); }

        public void GetButtonPrefabAsync(string name, Action<GameObject> onLoaded) { Get(_buttons, name, BCResource.Api.LoadButton, onLoaded); }
        public void GetEffectPrefabAsync(string name, Action<GameObject> onLoaded) { Get(_effects, name, BCResource.Api.LoadEffect, onLoaded); }
        public void GetGunPrefabAsync(string name, Action<GameObject> onLoaded) { Get(_guns, name, BCResource.Api.LoadGuns, onLoaded); }
        public void GetBulletPrefabAsync(string name, Action<GameObject> onLoaded) { Get(_bullets, name, BCResource.Api.LoadBullets, onLoaded); }
        public void GetNetPrefabAsync(string name, Action<GameObject> onLoaded) { Get(_nets, name, BCResource.Api.LoadBulletNet, onLoaded); }
        public void GetPrefabWingAsync(string name, Action<GameObject> onLoaded) { Get(_wings, name, BCResource.Api.LoadWings, onLoaded); }
        public void GetFishPrefabAsync(string name, Action<GameObject> onLoaded) { Get(_fish, name, BCResource.Api.LoadFish, onLoaded); }

        /// <summary>
        /// A null object only logs a warning. A second object with the same name replaces the first
        /// in its family.
        /// </summary>
        static void Save(Dictionary<string, GameObject> family, GameObject go)
        {
            if (go == null)
            {
                DebugX.LogWarning("BCCache: nothing to save");
                return;
            }
            family[go.name] = go;
        }

        /// <summary>Answers from the family's cache, else loads through BCResource (on the frame loop), keeps and answers; a missing prefab answers null.</summary>
        static void Get(Dictionary<string, GameObject> family, string name, Func<string, Action<GameObject>, IEnumerator> load, Action<GameObject> onLoaded)
        {
            GameObject prefab;
            // A hit needs a non-null name and a kept object that has not been destroyed, since
            // Unity's == null is also true for destroyed objects. A hit calls back at once,
            // without a load.
            if (name != null && family.TryGetValue(name, out prefab) && prefab != null)
            {
                if (onLoaded != null)
                    onLoaded(prefab);
                return;
            }
            // On a miss, the family's loader is handed to CoroutineHost.Run along with a callback.
            CoroutineHost.Run(load(name, loaded =>
            {
                // A failed load is not kept, so the next Get for that name tries the loader again.
                // A null name loads but is never kept.
                if (loaded != null && name != null)
                    family[name] = loaded;
                else
                    DebugX.LogWarning("BCCache: no prefab " + name);
                // The caller is called back even on failure, then with null, so it must handle a
                // missing prefab.
                if (onLoaded != null)
                    onLoaded(loaded);
            }));
        }
    }
}
