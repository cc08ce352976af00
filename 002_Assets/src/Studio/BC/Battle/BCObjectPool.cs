/*
 * Keeps inactive objects under this component in lists keyed by name and reuses them before making
 * new ones. Bullets and nets use a per-station prefab once ChangeBulletPrefab or ChangeNetPrefab
 * has set one, else the prefab from InitBullet or InitNet. Effects come from the pool or are
 * loaded through BCCache. Objects made here are named after their prefab and start inactive, so
 * callers activate what they get and push it back under the same name. Api points to the last
 * instance to wake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The pools of the game's screens (on BC2D): bullets and nets (each station with its gun's prefab), effects by name; fish paths
    /// are made from their prefab. A free object waits inactive under the pool.</summary>
    public class BCObjectPool : MonoBehaviour
    {
        public static BCObjectPool Api;

        /// <summary>
        /// Free objects by name; a list may still hold entries destroyed since, which Take skips.
        /// </summary>
        private readonly Dictionary<string, List<GameObject>> _free = new Dictionary<string, List<GameObject>>();
        /// <summary>
        /// Per-station prefabs that override the defaults below.
        /// </summary>
        private readonly Dictionary<int, GameObject> _bulletPrefabs = new Dictionary<int, GameObject>();
        private readonly Dictionary<int, GameObject> _netPrefabs = new Dictionary<int, GameObject>();
        private GameObject _bulletPrefab;
        private GameObject _netPrefab;

        private void Awake()
        {
            Api = this;
        }

        public void InitBullet(GameObject prefab, int count)
        {
            _bulletPrefab = prefab;
            Prepare(prefab, count);
        }

        public void InitNet(GameObject prefab, int count)
        {
            _netPrefab = prefab;
            Prepare(prefab, count);
        }

        private void Prepare(GameObject prefab, int count)
        {
            // Tops the free list up to count rather than adding count: with 5 free and count 20,
            // 15 are made, and a second call makes none.
            for (int i = Free(prefab.name).Count; i < count; i++)
            {
                Push(prefab.name, New(prefab));
            }
        }

        public void ChangeBulletPrefab(int stationId, GameObject prefab)
        {
            _bulletPrefabs[stationId] = prefab;
        }

        public void ChangeNetPrefab(int stationId, GameObject prefab)
        {
            _netPrefabs[stationId] = prefab;
        }

        public GameObject GetBullet(int stationId)
        {
            GameObject prefab;
            // A station with no prefab of its own uses the InitBullet one.
            return Get(_bulletPrefabs.TryGetValue(stationId, out prefab) ? prefab : _bulletPrefab);
        }

        public void PushBullet(GameObject bullet)
        {
            // Pushed under its own name, which New set to the prefab's, so it returns to the list
            // Get took it from.
            Push(bullet.name, bullet);
        }

        public GameObject GetNet(int stationId)
        {
            GameObject prefab;
            return Get(_netPrefabs.TryGetValue(stationId, out prefab) ? prefab : _netPrefab);
        }

        public void PushNet(GameObject net)
        {
            Push(net.name, net);
        }

        public void GetEffectAsync(string effectName, Action<GameObject> onComplete)
        {
            // A pooled effect is handed over at once, before this returns; otherwise onComplete
            // runs when the prefab loads, and never if it fails to load.
            GameObject effect = Take(effectName);
            if (effect != null)
            {
                onComplete(effect);
                return;
            }
            BCCache.Api.GetEffectPrefabAsync(effectName, prefab =>
            {
                if (prefab != null)
                {
                    onComplete(New(prefab));
                }
            });
        }

        public void PushEffect(string effectName, GameObject effect)
        {
            Push(effectName, effect);
        }

        public IEnumerator DelayPushEffect(float delay, string effectName, GameObject effect)
        {
            // This is a coroutine, so the caller must start it for the push to happen.
            yield return new WaitForSeconds(delay);
            PushEffect(effectName, effect);
        }

        public void GetPathAsync(string pathKind, Action<GameObject> onComplete)
        {
            // Loads the path prefab through a coroutine on this object and always makes a new
            // instance.
            StartCoroutine(BCResource.Api.LoadFishPath(pathKind, prefab =>
            {
                if (prefab != null)
                {
                    onComplete(New(prefab));
                }
            }));
        }

        private GameObject Get(GameObject prefab)
        {
            GameObject go = Take(prefab.name);
            return go != null ? go : New(prefab);
        }

        /// <summary>A free object of that name, or null; objects destroyed meanwhile are dropped.</summary>
        private GameObject Take(string name)
        {
            List<GameObject> free = Free(name);
            // Takes from the end; Unity's null check drops entries whose object was destroyed
            // while pooled, so they are never returned.
            while (free.Count > 0)
            {
                GameObject go = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
                if (go != null)
                {
                    return go;
                }
            }
            return null;
        }

        private GameObject New(GameObject prefab)
        {
            GameObject go = Instantiate(prefab, transform);
            // Instantiate adds "(Clone)" to the name; resetting it keeps the object's name equal
            // to its pool key.
            go.name = prefab.name;
            go.SetActive(false);
            return go;
        }

        private void Push(string name, GameObject go)
        {
            if (go == null)
            {
                return;
            }
            go.SetActive(false);
            // Passing false keeps the local position, rotation and scale rather than the world
            // ones.
            go.transform.SetParent(transform, false);
            List<GameObject> free = Free(name);
            // Pushing the same object twice keeps one entry, so two Takes never get the same
            // object.
            if (!free.Contains(go))
            {
                free.Add(go);
            }
        }

        private List<GameObject> Free(string name)
        {
            List<GameObject> free;
            if (!_free.TryGetValue(name, out free))
            {
                free = new List<GameObject>();
                _free.Add(name, free);
            }
            return free;
        }
    }
}
