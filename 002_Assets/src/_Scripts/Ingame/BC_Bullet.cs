/*
 * Moves a pooled bullet each frame along the direction set by its angle. It reflects off the edges
 * of a 1280 by 800 area centred at the origin until its bounce count runs out, and is then pooled.
 * On trigger contact with a living fish, or with the locked fish if one is set, it marks itself as
 * caught, reports the hit through its callbacks, removes itself from the battle or demo controller
 * when IsMine is set, and returns to the pool.
 */
namespace Studio.BC
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    public class BCBullet : MonoBehaviour
    {
        public int BulletMultiple;
        public int GunID;
        public float Angle;
        public int LockedFishId;
        public bool IsMine;
        public bool IsCatFish;
        public float Speed;
        public int CurrentBounce;
        public int StationID;
        private int _gunRadius;
        public Action<int, Vector3, int, int, int> OnHitFishEffectAction;
        public Action<List<int>, int, int> OnHitFishAction;
        private Vector3? _direction;
        private bool _isDestroy;
        /// <summary>
        /// Angle and LockedFishId are read here, so set them first. The collider matches the rect
        /// size, doubled in width when a fish is locked. It is as deep as the configured water
        /// depth, with its centre halfway down so it covers the full depth.
        /// </summary>
        public void Init(int stationID, int gunID, int gunRadius)
        {
            this._isDestroy = false;
            this.IsCatFish = false;
            this._gunRadius = gunRadius;
            this.StationID = stationID;
            this.GunID = gunID;
            this.Speed = BCConfig.Api.M_BulletSpeed;
            this.CurrentBounce = BCConfig.Api.M_BulletBounce;
            BoxCollider boxCollider = this.transform.GetComponent<BoxCollider>();
            RectTransform rectTransform = this.transform.GetComponent<RectTransform>();
            int waterDeep = BCConfig.Api.M_WaterDeep;
            int multi = this.LockedFishId > 0 ? 2 : 1;
            boxCollider.size = new Vector3(rectTransform.sizeDelta.x * multi, rectTransform.sizeDelta.y, waterDeep);
            boxCollider.center = new Vector3(0, 0, waterDeep / 2f);
            this.CalDirection(this.Angle);
        }

        /// <summary>
        /// The angle is in degrees from the +x axis; the sprite turns by angle - 90 so its up axis
        /// faces the direction of travel, e.g. 90 degrees gives direction (0,1,0) and no rotation.
        /// </summary>
        private void CalDirection(float angle)
        {
            this.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
            float radian = angle * Mathf.Deg2Rad;
            this._direction = new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0).normalized;
        }

        private void Update()
        {
            if (this._isDestroy)
            {
                return;
            }
            // A null direction means destroyed or not initialised; a bullet that has hit a fish
            // stops moving.
            if (this._direction == null || this.IsCatFish)
            {
                return;
            }
            Vector3 curPos = this.transform.localPosition;
            curPos += this._direction.Value * (this.Speed * Time.deltaTime);
            // At the side edges x is clamped to ±640 (and y to ±400 if also outside), but the
            // clamped position is not written back; only the direction changes.
            if (curPos.x > 640 || curPos.x < -640)
            {
                // With no bounces left the bullet is pooled as it reaches an edge.
                if (this.CurrentBounce <= 0)
                {
                    this.Destroy();
                    return;
                }
                curPos.x = Mathf.Abs(curPos.x) / curPos.x * 1280 / 2;
                if (curPos.y > 400 || curPos.y < -400)
                {
                    curPos.y = Mathf.Abs(curPos.y) / curPos.y * 800 / 2;
                }

                float currentAngle = this.transform.eulerAngles.z;
                Vector3 averagePos = new Vector3(0, curPos.y);
                Vector3 normalized = curPos.x > 0 ? (averagePos - curPos).normalized : (curPos - averagePos).normalized;
                float angle = Mathf.Atan2(normalized.y, normalized.x) * Mathf.Rad2Deg;
                // Mirrors the angle about the vertical; e.g. angle 30 has euler z 300, the
                // right-wall vector points -x giving 180, and 180 - 300 + 270 = 150.
                this.CalDirection(angle - currentAngle + 270);
                this.TouchWall();
            }
            else if (curPos.y > 400 || curPos.y < -400)
            {
                if (this.CurrentBounce <= 0)
                {
                    this.Destroy();
                    return;
                }
                curPos.y = Mathf.Abs(curPos.y) / curPos.y * 800 / 2;
                if (curPos.x > 640 || curPos.x < -640)
                {
                    curPos.x = Mathf.Abs(curPos.x) / curPos.x * 1280 / 2;
                }
                float currentAngle = this.transform.eulerAngles.z;
                Vector3 averagePos = new Vector3(curPos.x, 0);
                Vector3 normalized = curPos.y > 0 ? (curPos - averagePos).normalized : (averagePos - curPos).normalized;
                float angle = Mathf.Atan2(normalized.y, normalized.x) * Mathf.Rad2Deg;
                // Mirrors about the horizontal; e.g. angle 60 has euler z 330, the top-wall vector
                // points +y giving 90, and 90 - 330 + 180 = -60.
                this.CalDirection(angle - currentAngle + 180);
                this.TouchWall();
            }
            else
            {
                this.transform.localPosition = curPos;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (this._isDestroy)
            {
                return;
            }
            if (this.IsCatFish)
            {
                return;
            }
            if (other.gameObject.tag != "Fish")
            {
                return;
            }
            BCFish fish = other.gameObject.GetComponent<BCFish>();
            if (fish == null)
            {
                return;
            }
            if (fish.CurrentState == FISH_STATE.DIE || fish.CurrentState == FISH_STATE.DISAPEAR)
            {
                return;
            }
            if (this.LockedFishId > 0 && fish.FishId != this.LockedFishId)
            {
                return;
            }
            this.IsCatFish = true;
            // A gun with no radius hits only this fish directly; guns with a radius report only
            // through OnHitFishEffectAction, which receives the radius.
            if (this._gunRadius <= 0)
            {
                fish.PlayBulletHit();
                this.OnHitFishAction?.Invoke(new List<int> { fish.FishId }, this.BulletMultiple, this.GunID);
            }
            this.OnHitFishEffectAction?.Invoke(this.StationID, this.transform.position, this._gunRadius, this.BulletMultiple, this.GunID);
            if (this.IsMine)
            {
                switch (BCConfig.Api.GameState)
                {
                    case GAME_STATE.BATTLE:
                    case GAME_STATE.CHALLENGE:
                    case GAME_STATE.TOURNAMENT:
                        BCBattleController.Api.RemoveBullet(this);
                        break;
                    case GAME_STATE.DEMO:
                        DemoBattleController.Api.RemoveBullet(this);
                        break;
                }

            }
            this.Destroy();
        }

        /// <summary>
        /// Each bounce uses one charge and drops the lock, so a bounced bullet can hit any fish.
        /// </summary>
        private void TouchWall()
        {
            this.CurrentBounce--;
            this.LockedFishId = 0;
        }
        /// <summary>
        /// Clears direction and callbacks before pooling so a reused instance fires no old
        /// handlers; Init clears _isDestroy again.
        /// </summary>
        public void Destroy()
        {
            this._isDestroy = true;
            this._direction = null;
            this.OnHitFishEffectAction = null;
            this.OnHitFishAction = null;
            BCObjectPool.Api.PushBullet(this.gameObject);
        }
    }
}
