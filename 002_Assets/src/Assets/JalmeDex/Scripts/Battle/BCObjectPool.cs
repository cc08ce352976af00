using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCObjectPool : MonoBehaviour
    {
        public static BCObjectPool Api;

        private readonly Dictionary<string, Stack<GameObject>> _effects = new Dictionary<string, Stack<GameObject>>();

        private void Awake()
        {
            Api = this;
        }

        public void InitBullet(GameObject prefab, int count)
        {
            throw new NotImplementedException();
        }

        public void InitNet(GameObject prefab, int count)
        {
            throw new NotImplementedException();
        }

        public void ChangeBulletPrefab(int stationId, GameObject prefab)
        {
            throw new NotImplementedException();
        }

        public void ChangeNetPrefab(int stationId, GameObject prefab)
        {
            throw new NotImplementedException();
        }

        public GameObject GetBullet(int stationId)
        {
            throw new NotImplementedException();
        }

        public void PushBullet(GameObject bullet)
        {
            throw new NotImplementedException();
        }

        public GameObject GetNet(int stationId)
        {
            throw new NotImplementedException();
        }

        public void PushNet(GameObject net)
        {
            throw new NotImplementedException();
        }

        /// <summary>An inactive effect named effectName: a pushed one again, or a new one from its prefab.</summary>
        public void GetEffectAsync(string effectName, Action<GameObject> onComplete)
        {
            Stack<GameObject> pool;
            while (_effects.TryGetValue(effectName, out pool) && pool.Count > 0)
            {
                GameObject effect = pool.Pop();
                if (effect != null)
                {
                    onComplete(effect);
                    return;
                }
            }
            BCCache.Api.GetEffectPrefabAsync(effectName, prefab =>
            {
                GameObject effect = Instantiate(prefab, transform);
                effect.name = effectName;
                effect.SetActive(false);
                onComplete(effect);
            });
        }

        public void PushEffect(string effectName, GameObject effect)
        {
            effect.SetActive(false);
            effect.transform.SetParent(transform, false);
            Stack<GameObject> pool;
            if (!_effects.TryGetValue(effectName, out pool))
            {
                pool = new Stack<GameObject>();
                _effects.Add(effectName, pool);
            }
            pool.Push(effect);
        }

        public IEnumerator DelayPushEffect(float delay, string effectName, GameObject effect)
        {
            throw new NotImplementedException();
        }

        public void GetPathAsync(string pathKind, Action<GameObject> onComplete)
        {
            throw new NotImplementedException();
        }
    }
}
