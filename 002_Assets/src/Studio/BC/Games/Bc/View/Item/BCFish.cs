using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>A fish on its path: registered with the battle while it lives, flashes when hit, plays its death for DieTime seconds, then goes.</summary>
    public class BCFish : MonoBehaviour
    {
        /// <summary>
        /// These strings must match the state names in the fish's Animator.
        /// </summary>
        protected const string SWIM_STATE = "swim";
        protected const string DEAD_STATE = "die";

        public int FishId;
        public int FishKind;
        public bool IsBoss;
        public bool HasItem;
        public bool HasFishGame;
        public FISH_SIZE FishSize;
        public GameObject FishGoldEffect;
        public Animator AnimatorFish;
        public bool IsPause;
        public FISH_STATE CurrentState;
        public float Speed;
        public Image Body;
        public float DieTime = 1f;
        /// <summary>How long a boss swims on its own animation.</summary>
        public float SwimTime = 30f;

        private float _hitTimeLeft;
        private float _dieTimeLeft;
        private float _effectTimeLeft;
        private float _speed;

        /// <summary>
        /// Each frame the hit flash runs down, a skill effect expires, and a dying fish counts down
        /// to its removal.
        /// </summary>
        protected virtual void Update()
        {
            Hit();
            // The effect is counted down only while it is running. When it crosses zero, Speed
            // returns to the speed saved before the first effect.
            if (_effectTimeLeft > 0f && (_effectTimeLeft -= Time.deltaTime) <= 0f)
            {
                Speed = _speed;
            }
            if (CurrentState == FISH_STATE.DIE)
            {
                _dieTimeLeft -= Time.deltaTime;
                if (_dieTimeLeft <= 0f)
                {
                    Destroy();
                }
            }
        }

        /// <summary>Starts swimming and joins the battle's fish (FishId set before).</summary>
        public void Init(int fishKind, float speed, bool isFlip)
        {
            FishKind = fishKind;
            Speed = speed;
            TopFlip(isFlip);
            PlaySwim();
            BCBattleController.Api.AddFish(this);
        }

        /// <summary>The red flash of a hit fades after M_TimeFishHitEffect seconds.</summary>
        protected void Hit()
        {
            if (_hitTimeLeft > 0f)
            {
                _hitTimeLeft -= Time.deltaTime;
                // The colour is checked only while time is left, so white is set once, on the
                // frame the flash ends.
                Body.color = _hitTimeLeft > 0f ? Color.red : Color.white;
            }
        }

        /// <summary>The corners of the fish's collider on the screen (world units, the screen centre at 0).</summary>
        public List<Vector2> GetRect()
        {
            BoxCollider box = GetComponent<BoxCollider>();
            // The corners are taken in the collider's local space around its centre, then moved to
            // world space. The Z value is dropped when they become Vector2.
            Vector3 half = box.size / 2f;
            List<Vector2> corners = new List<Vector2>();
            foreach (Vector3 corner in new[] { new Vector3(-half.x, -half.y), new Vector3(half.x, -half.y), new Vector3(half.x, half.y), new Vector3(-half.x, half.y) })
            {
                corners.Add(transform.TransformPoint(box.center + corner));
            }
            return corners;
        }

        public BCFishPath GetPathFish()
        {
            return GetComponentInParent<BCFishPath>();
        }

        public virtual void PlaySwim()
        {
            CurrentState = FISH_STATE.SWIM;
            AnimatorFish.Play(SWIM_STATE);
        }

        public virtual void PlayDie()
        {
            // A second PlayDie is ignored, so the DieTime countdown is not restarted.
            if (CurrentState == FISH_STATE.DIE)
            {
                return;
            }
            CurrentState = FISH_STATE.DIE;
            _dieTimeLeft = DieTime;
            AnimatorFish.Play(DEAD_STATE);
        }

        public virtual void PlayFun(string stateName)
        {
            AnimatorFish.Play(stateName);
        }

        public void PlayBulletHit()
        {
            _hitTimeLeft = BCConfig.Api.M_TimeFishHitEffect;
            Body.color = Color.red;
        }

        public float GetTimeAnimation(string stateName)
        {
            // Any state other than die reports SwimTime.
            return stateName == DEAD_STATE ? DieTime : SwimTime;
        }

        /// <summary>Turns the fish upside down or back.</summary>
        public void TopFlip(bool isFlip)
        {
            Vector3 scale = transform.localScale;
            // Abs makes the call set a direction rather than toggle it, so flipping twice leaves
            // the fish flipped.
            scale.y = Mathf.Abs(scale.y) * (isFlip ? -1f : 1f);
            transform.localScale = scale;
        }

        /// <summary>A skill's effect for its Duration: the fish swims at FishSpeed times its speed (slow, ice: 0, speed).</summary>
        public void AddFishEffect(SkillItemData skillData)
        {
            // The base speed is saved only when no effect is running, so a new effect scales the
            // original speed. For example, speed 4 under slow 0.5 becomes 2, ice then makes it 0,
            // and when the effect ends it goes back to 4. Each new effect restarts the full
            // Duration.
            if (_effectTimeLeft <= 0f)
            {
                _speed = Speed;
            }
            _effectTimeLeft = skillData.Duration;
            Speed = _speed * skillData.FishSpeed;
        }

        /// <summary>Goes at the end of the frame; it leaves the battle's fish then (OnDestroy), not while they are being gone through.</summary>
        public virtual void Destroy()
        {
            // The state is DISAPEAR at once, so any check for SWIM or DIE skips the fish during
            // the rest of the frame.
            CurrentState = FISH_STATE.DISAPEAR;
            UnityEngine.Object.Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // On shutdown or scene unload the battle controller may already be gone.
            if (BCBattleController.Api != null)
            {
                BCBattleController.Api.RemoveFish(this);
            }
        }
    }
}
