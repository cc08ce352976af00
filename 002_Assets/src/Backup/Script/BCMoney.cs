/*
 * Animates a money label from a current amount toward a target, formatted with
 * Utils.ToMoneyFormat. SetGold fixes a constant step per frame as a fraction of the gap. Update
 * moves by that step each frame until the target is reached or passed, then snaps to it, stops,
 * and calls the optional completion callback.
 */
using Studio.BC;
using System;
using UnityEngine;
using UnityEngine.UI;


namespace Studio.BC
{
    public class BCMoneyCounter : MonoBehaviour
    {
        private Text2 txt;

        private bool _beginCounting;
        /// <summary>
        /// Kept between SetGold calls, so a new count can continue from the value already shown.
        /// </summary>
        private float _currentGold;
        private float _targetGold;
        private float _goldPerTick;
        private bool _isTargetGoldMoreThanCurrentGold;
        private System.Action _onComplete;

         void Update()
        {
            if (_beginCounting)
            {
                if (_isTargetGoldMoreThanCurrentGold)
                {
                    if (_currentGold < _targetGold)
                    {
                        _currentGold += _goldPerTick;
                        txt.text = Utils.ToMoneyFormat((long)_currentGold);
                    }
                    else
                    {
                        _currentGold = _targetGold;
                        txt.text = Utils.ToMoneyFormat((long)_currentGold);
                        _beginCounting = false;
                        if(_onComplete!=null)
                        {
                            _onComplete();
                        }
                    }
                }
                else
                {
                    if (_targetGold < _currentGold)
                    {
                        _currentGold -= _goldPerTick;
                        txt.text = Utils.ToMoneyFormat((long)_currentGold);
                    }
                    else
                    {
                        _currentGold = _targetGold;
                        txt.text = Utils.ToMoneyFormat((long)_currentGold);
                        _beginCounting = false;

                        if(_onComplete!=null)
                        {
                            _onComplete();
                        }
                    }
                }             
            }
        }

        /// <summary>
        /// With the default 0.05, a count from 0 to 1000 uses a step of 50. After about 20 frames
        /// Update reaches 1000, snaps, and calls onComplete.
        /// </summary>
        public void SetGold(long targetGold, long currentGold = 0, float addingPercentPerTick = 0.05f, System.Action onComplete =null)
        {
            _onComplete = onComplete;
            Text2 txtAdditional = gameObject.GetComponent<Text2>();
            
            if (txtAdditional != null)
            {
                txt = txtAdditional;
            }

            // If no Text2 has ever been found, counting never starts, but onComplete is still
            // stored.
            if (txt == null)
            {
                return;
            }
         
            _targetGold = targetGold;

            // Passing 0 keeps the previously shown value unless nothing has been counted yet.
            // Repeated calls with the default therefore continue from the label's current amount.
            if (currentGold > 0 || _currentGold == 0)
            {
                _currentGold = currentGold;
            }

            // Equal amounts take the decreasing branch with a step of 0, so the next Update snaps
            // and completes at once.
            if (targetGold > _currentGold)
            {
                _isTargetGoldMoreThanCurrentGold = true;
                _goldPerTick = (_targetGold - _currentGold) * addingPercentPerTick;
            }
            else
            {
                _isTargetGoldMoreThanCurrentGold = false;
                _goldPerTick = (_currentGold - _targetGold) * addingPercentPerTick;
            }

            _beginCounting = true;
        }
    }
}
