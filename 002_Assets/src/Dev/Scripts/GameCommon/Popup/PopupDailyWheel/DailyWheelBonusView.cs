/*
 * Builds and animates one prize wheel of the daily-wheel popup. SetData reads this wheel's segment
 * values from the owning DailyWheelView's config, clones one label per segment around the wheel
 * and shows the login-day requirement, while the spin button reports the wheel ID back through
 * ClickSpinButtonAction. DailyWheelView then calls SpinWheel with the server-chosen segment ID,
 * and BeginSpin plays three timed rotations, lands on that segment, shows a gold effect and
 * invokes the completion callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Studio.BC
{
    public class DailyWheelBonusView : MonoBehaviour
    {
        public Button SpinButton;
        public Text2 DayRequireText;
        public Transform Wheel;
        public GameObject BonusValueContainer;
        public GameObject WheelSpinFX;

        private int _wheelID;
        /// <summary>
        /// Key of the first segment in _wheelData's enumeration; the landing angle counts segment
        /// offsets from it.
        /// </summary>
        private int _firstWheelID;
        private float _angle;
        
        private Dictionary<int , long> _wheelData;
        
        /// <summary>
        /// Seconds for the three spin phases and the wait after the gold effect; they are
        /// scaled-time waits, so they shrink when the popup raises Time.timeScale for skipping.
        /// </summary>
        private float _beginSpinTime = 1f;
        private float _spinningTime = 1f;
        private float _endSpinTime = 1f;
        private float _EffectDuration = 1f;
        /// <summary>
        /// Degrees turned by the first phase; the middle phase turns 1.5 times this, and the
        /// landing angle adds it once so the last phase can subtract it.
        /// </summary>
        private float _spinningAngle = 720f;
        private DailyWheelView _wheelView;

        public Action<int> ClickSpinButtonAction;
        
        public void SetData(int wheelID, DailyWheelView wheelView, int loginDays)
        {
            _wheelID = wheelID;
            _wheelView = wheelView;
            // Wheel IDs index WheelBonuses directly, so the config must hold an entry for this ID.
            _wheelData = _wheelView.DailyWheelConfigData.WheelBonuses[_wheelID].WheelBonusValues;
            _firstWheelID = _wheelData.FirstOrDefault().Key;
            DebugX.Log("_WheelID: " + _wheelID);
            DebugX.Log("loginDays: " + loginDays);
            // Wheels 1, 2 and 3 need 1, 3 and 7 login days; the text is cleared once the count is
            // met and otherwise shows the required day count.
            switch (_wheelID)
            {
                case 1:
                    if (DayRequireText != null)
                    {
                        if (loginDays >= 1)
                        {
                            DayRequireText.text = string.Empty;
                        }
                        else
                        {
                            DayRequireText.SetLocalize("ID_GUI_ITEM_DAY_DURATION", "1");
                        }
                    }
                    break;

                case 2:
                    if (DayRequireText != null)
                    {
                        if (loginDays >= 3)
                        {
                            DayRequireText.text = string.Empty;
                        }
                        else
                        {
                            DayRequireText.SetLocalize("ID_GUI_ITEM_DAY_DURATION", "3");
                        }
                    }
                    break;
                
                case 3:
                    if (DayRequireText != null)
                    {
                        if (loginDays >= 7)
                        {
                            DayRequireText.text = string.Empty; 
                        }
                        else
                        {
                            DayRequireText.SetLocalize("ID_GUI_ITEM_DAY_DURATION", "7");
                        }
                    }
                    break;
            }

            _angle = 360f / _wheelData.Count;
            var j = 0;
            // The container is a hidden template; each segment gets an active clone parented under
            // Wheel so its label turns with the wheel.
            BonusValueContainer.SetActive(false);
            foreach (var wheelData in _wheelData)
            {
                var newBonusValueContainer = Instantiate(BonusValueContainer, Wheel);
                var bonusValue = newBonusValueContainer.transform.Find("BonusValue").GetComponent<Text2>();
                if (bonusValue != null)
                {
                    bonusValue.text = wheelData.Value.ToString();
                }
                // j counts down, so the k-th segment in enumeration order sits at -k times _angle;
                // with 8 segments, _angle is 45 and they sit at 0, -45, -90 and so on.
                newBonusValueContainer.transform.localRotation = Quaternion.Euler(0, 0, _angle * j);
                newBonusValueContainer.SetActive(true);
                j--;
            }
            
            // The value vn selects the local spin button sprite and any other language the English
            // one.
            if (BCConfig.Api.M_Language == "vn")
            {
                SpinButton.GetComponent<ImageUIHelper>().SetSprite("quay");
            }
            else
            {
                SpinButton.GetComponent<ImageUIHelper>().SetSprite("quay_eng");
            }
            BCUtils.AddClickListener(SpinButton, "Daily Wheel", OnSpinButtonClick);
        }

        public void SpinWheel(int resultBonusID, Action onSpinComplete)
        {
            // An unknown segment ID returns here without starting the spin, so onSpinComplete is
            // not called.
            if (!_wheelData.ContainsKey(resultBonusID))
            {
                return;
            }
            var bonusGold = _wheelData[resultBonusID];
            StartCoroutine(BeginSpin(resultBonusID, bonusGold, onSpinComplete));
        }

        private IEnumerator BeginSpin(int resultBonusID, long bonusGold, Action onSpinComplete)
        {
            yield return new WaitForSeconds(0.05f);
            // Phase one turns the wheel clockwise by _spinningAngle from its current world Z angle
            // with an ease-in-back curve.
            LeanTween.rotateZ(Wheel.gameObject, Wheel.rotation.eulerAngles.z - _spinningAngle, _beginSpinTime).setEaseInBack();
            yield return new WaitForSeconds(_beginSpinTime);
            WheelSpinFX.SetActive(true);
            // Phase two runs the spin effect while the wheel turns a further 1.5 times
            // _spinningAngle, 1080 degrees by default.
            LeanTween.rotateZ(Wheel.gameObject, Wheel.rotation.eulerAngles.z - (_spinningAngle * 1.5f), _spinningTime);
            yield return new WaitForSeconds(_spinningTime);
            
            // With 8 segments keyed 1 to 8 in order and result 3, the wheel snaps to 45*2+720 =
            // 810 degrees; segment 3 sits at -90, so the wheel's +90 brings it to 0, and the next
            // tween subtracts the extra 720.
            Wheel.localRotation = Quaternion.Euler(0, 0, (_angle * (resultBonusID - _firstWheelID)) + _spinningAngle);
            
            LeanTween.rotateZ(Wheel.gameObject, Wheel.rotation.eulerAngles.z - _spinningAngle, _endSpinTime).setEase(LeanTweenType.punch);
            yield return new WaitForSeconds(_endSpinTime);
            WheelSpinFX.SetActive(false);
            
            // The gold effect loads asynchronously and is destroyed two seconds later; wheel 3
            // uses the Init overload with an extra empty string argument.
            BCObjectPool.Api.GetEffectAsync("BigFishFX", bigEffectGo =>
            {
                bigEffectGo.transform.SetParent(transform, false);
                bigEffectGo.SetActive(true);
                var effectController = bigEffectGo.GetComponent<BCBigFishFX>();
                if (_wheelID == 3)
                {
                    effectController.Init(bonusGold, SpinButton.transform.position, Vector3.zero, false, string.Empty);
                }
                else
                {
                    effectController.Init(bonusGold, SpinButton.transform.position, Vector3.zero, false);
                }
                
                Destroy(bigEffectGo, 2f);
            });
            
            // The wait starts at the effect request, not at its arrival, before completion is
            // reported.
            yield return new WaitForSeconds(_EffectDuration);
            onSpinComplete?.Invoke();
        }

        public void OnSpinButtonClick()
        {
            ClickSpinButtonAction?.Invoke(_wheelID);
        }
    }
}
