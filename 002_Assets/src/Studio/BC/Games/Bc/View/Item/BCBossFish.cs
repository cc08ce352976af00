/*
 * Drives a boss fish that either behaves exactly like its base fish or, when IsSpecial is set,
 * runs its own lifetime clock. In special mode Update adds real elapsed time scaled by Speed to
 * _currentTime and calls Destroy once it reaches _maxTime. _maxTime is the length of whichever
 * animation is playing. Init sets the clock from the swim clip, starting at BirthTime, and PlayDie
 * resets it to the death clip. Pausing clears _lastTime so paused time is not counted, and Destroy
 * zeroes all three timing fields.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCBFish : BCFish
    {
        public bool IsSpecial;
        /// <summary>
        /// Null means the next unpaused frame restarts timing from now with a zero delta; pausing
        /// and Destroy both set it back to null.
        /// </summary>
        private float? _lastTime;
        private float _maxTime;
        private float _currentTime;

        protected override void Update()
        {
            if (IsSpecial == false)
            {
                base.Update();
                return;
            }

            // In special mode, Hit still runs every frame before the animator check, even while
            // paused.
            Hit();
            if (AnimatorFish != null)
            {
                // Pause is ignored once the fish is dying, so the death clip always finishes and
                // triggers Destroy.
                if (IsPause && CurrentState != FISH_STATE.DIE)
                {
                    _lastTime = null;
                    return;
                }

                if (_lastTime == null)
                    _lastTime = Time.realtimeSinceStartup;

                // Real time is used, so Time.timeScale does not affect the clock; e.g. 0.02 s
                // elapsed with Speed 1.5 adds 0.03 to _currentTime.
                var deltaTime = Time.realtimeSinceStartup - _lastTime.Value;
                _currentTime += deltaTime * Speed;
                _lastTime = Time.realtimeSinceStartup;

                // While swimming, this ends the fish after one swim clip counted from BirthTime;
                // after PlayDie it ends it when the death clip finishes.
                if (_currentTime >= _maxTime)
                {
                    Destroy();
                }
            }
        }

        public override void PlaySwim()
        {
            if (IsSpecial == false)
            {
                base.PlaySwim();
                return;
            }

            if (AnimatorFish != null)
                AnimatorFish.Play(SWIM_STATE);
        }

        public override void PlayDie()
        {
            if (IsSpecial == false)
            {
                base.PlayDie();
                return;
            }

            // The guard stops repeated PlayDie calls from restarting the death timer.
            if (CurrentState != FISH_STATE.DIE)
            {
                // Moves the fish from its current parent up to the grandparent before the death
                // animation starts.
                transform.SetParent(transform.parent.parent);
                CurrentState = FISH_STATE.DIE;
                _currentTime = 0;
                _maxTime = GetTimeAnimation(DEAD_STATE);

                if (AnimatorFish != null)
                    AnimatorFish.Play(DEAD_STATE);
            }
        }

        /// <summary>
        /// Special boss fish never play the extra animation states; only normal ones pass them to
        /// the base.
        /// </summary>
        public override void PlayFun(string stateName)
        {
            if (IsSpecial == true)
                return;

            base.PlayFun(stateName);
        }

        public override void Destroy()
        {
            base.Destroy();
            _lastTime = null;
            _currentTime = 0;
            _maxTime = 0;
        }

        /// <summary>
        /// Sets the boss fields first, then calls the base Init, and only after that sets the
        /// clock. Example: BirthTime 3 and a swim clip of 10 leave 7 units of Speed-scaled time
        /// before Destroy.
        /// </summary>
        public void Init(BossFishInfo bossFishInfo, float speed, bool isSpecial)
        {
            FishId = bossFishInfo.FishId;
            FishKind = bossFishInfo.FishKind;
            IsBoss = true;
            IsSpecial = isSpecial;

            Init(bossFishInfo.FishKind, speed, false);

            _currentTime = bossFishInfo.BirthTime;
            _maxTime = GetTimeAnimation(SWIM_STATE);
        }
    }
}
