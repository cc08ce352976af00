using System;
using System.Collections;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCObjectPool : MonoBehaviour
    {
        public static BCObjectPool Api;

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

        public void GetEffectAsync(string effectName, Action<GameObject> onComplete)
        {
            throw new NotImplementedException();
        }

        public void PushEffect(string effectName, GameObject effect)
        {
            throw new NotImplementedException();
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
