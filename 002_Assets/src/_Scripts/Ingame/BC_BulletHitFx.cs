/*
 * Runs a pooled net effect. While alive, its trigger collects every fish it overlaps. When the
 * configured catch time passes, it plays the hit on each collected fish and reports their distinct
 * IDs, with the bullet multiple and gun ID, through the callback. After its life span it returns
 * to the net pool. The timer uses scaled frame time, and catching happens at most once per Init.
 */
namespace Studio.BC
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    public class BCBulletHitFx : MonoBehaviour
    {
        public Action<List<int>, int, int> OnCatchFish;
        public float TimeBulletHitFx;
        public int StationID;
        private int _bulletMultiple;
        private int _gunID;
        private int _gunRadius;
        private float _lifeSpan;
        private float _catchFishTime;
        private List<BCFish> _catchFishList;
        private bool _isCatchFish;
        private bool _isDead;
        public CapsuleCollider capsuleCollider;
        /// <summary>
        /// Resets timers, flags and the fish list for reuse. With a positive radius an assigned
        /// collider only gets the radius; otherwise a collider is fetched or added and shaped along
        /// z, 3000 long centred at z 1000, spanning -500 to 2500.
        /// </summary>
        public void Init(int stationID, int gunRadius, int bulletMultiple, int gunID, Action<List<int>, int, int> onCatchFish)
        {
            this._lifeSpan = BCConfig.Api.M_BulletHitFxTime;
            this._catchFishTime = BCConfig.Api.M_BulletHitFXCatchFishTime;
            this.TimeBulletHitFx = 0;
            this._bulletMultiple = bulletMultiple;
            this._gunID = gunID;
            this.OnCatchFish = onCatchFish;
            this._isDead = false;
            this._isCatchFish = false;
            this.StationID = stationID;
            this._gunRadius = gunRadius;
            this._catchFishList = new List<BCFish>();

            if (this._gunRadius > 0)
            {
                if (this.capsuleCollider != null)
                {
                    this.capsuleCollider.radius = this._gunRadius;
                }
                else
                {
                    this.capsuleCollider = base.gameObject.GetComponent<CapsuleCollider>();
                    if (this.capsuleCollider == null)
                    {
                        this.capsuleCollider = base.gameObject.AddComponent<CapsuleCollider>();
                    }
                    this.capsuleCollider.center = new Vector3(0, 0, 1000);
                    this.capsuleCollider.height = 3000;
                    this.capsuleCollider.direction = 2;
                    this.capsuleCollider.radius = this._gunRadius;
                }
            }
        }
        private void Update()
        {
            // Expiry is checked before the catch step, and _isDead keeps the pooling call to one;
            // a frame that runs either step returns without advancing the timer.
            if (this.TimeBulletHitFx >= this._lifeSpan && !this._isDead)
            {
                this._isDead = true;
                BCObjectPool.Api.PushNet(this.gameObject);
                return;
            }
            if (this.TimeBulletHitFx >= this._catchFishTime && !this._isCatchFish)
            {
                this._isCatchFish = true;
                List<int> catchList = new List<int>();
                foreach (BCFish fish in this._catchFishList)
                {
                    if (fish == null)
                    {
                        continue;
                    }
                    // Null entries are fish destroyed after collection, and duplicate fish IDs are
                    // reported only once.
                    if (catchList.Contains(fish.FishId))
                    {
                        continue;
                    }
                    fish.PlayBulletHit();
                    catchList.Add(fish.FishId);
                }
                this.OnCatchFish?.Invoke(catchList, this._bulletMultiple, this._gunID);
                return;
            }
            this.TimeBulletHitFx += Time.deltaTime;
        }
        private void OnTriggerStay(Collider other)
        {
            if (other.gameObject.tag != "Fish")
            {
                return;
            }
            BCFish fish = other.gameObject.GetComponent<BCFish>();
            if (fish == null)
            {
                return;
            }

            // OnTriggerStay runs every physics step, so each fish is stored once; fish that arrive
            // after the catch step are stored but never reported.
            if (this._catchFishList.Contains(fish))
            {
                return;
            }
            this._catchFishList.Add(fish);
        }
    }
}
