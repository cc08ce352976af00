/*
 * Runs the daily wheel popup from setup to payout. SetData parses the config, fills the VIP list
 * and asks the server for login days and each wheel's result segment, then wires every wheel view
 * and scales the popup in. SpinWheel plays the current wheel and adds its prize to the running
 * total, or multiplies by it on wheel 3, and AddGold moves on to the next wheel ID with a result
 * or to Completing. Completing applies the VIP percentage, and Quit reports the spin and closes
 * the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class DailyWheelView : MonoBehaviour
    {
        /// <summary>
        /// Indexed directly by wheel ID, so an entry must exist at each ID in the config.
        /// </summary>
        public DailyWheelBonusView[] WheelBonusView;
        public DailyWheelVIPView VIPBonusView;

        public BCMoneyCounter WheelBonusTxt;
        public Transform GoldFloatPos;

        public BCMoneyCounter VIPBonusTxt;
        public BCMoneyCounter TotalGoldTxt;

        public ImageUIHelper TitleImage;
        public Text2 LoginDaysTxt;
        
        public Button SkipButton;
        public Transform WheelFaderTrans;
        
        public DailyWheelData DailyWheelConfigData;
        private int _currentWheelID;
        /// <summary>
        /// Running prize over the wheels spun so far, shown in WheelBonusTxt before the VIP
        /// percentage.
        /// </summary>
        private long _totalGoldAdd;
        /// <summary>
        /// Final payout after the VIP percentage, used by the total counter and the closing effect.
        /// </summary>
        private float _totalGold;
        private int _userVIPLevel;
        private int _loginDays;

        /// <summary>
        /// Set by ActiveWheel and cleared when a spin starts, so each activated wheel spins once
        /// and extra clicks are ignored.
        /// </summary>
        private bool _canSpin;
        private bool _isSkip;
        /// <summary>
        /// While skipping, scaled waits and tweens run five times faster until Quit resets the time
        /// scale to 1.
        /// </summary>
        private float _skipTimeScale = 5;

        /// <summary>
        /// Server result per wheel, mapping wheel ID to winning segment ID; AddGold uses its keys
        /// to pick the next wheel.
        /// </summary>
        private Dictionary<int,int> wheelResult;

        public void SetData(Dictionary<string, object> rawData)
        {
            BCViewHelper.Api.ShowLoading();
            _isSkip = false;
            _totalGoldAdd = 0;
            SkipButton.gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            WheelBonusTxt.SetGold(0, 0, 0.05f);
            VIPBonusTxt.SetGold(0, 0, 0.05f);
            TotalGoldTxt.SetGold(0, 0, 0.05f);
            WheelBonusTxt.gameObject.SetActive(false);
            VIPBonusTxt.gameObject.SetActive(false);
            TotalGoldTxt.gameObject.SetActive(false);
            DailyWheelConfigData = new DailyWheelData();
            if (rawData != null && rawData.Count > 0)
            {
                DailyWheelConfigData.SetWheelData(rawData);
                DailyWheelConfigData.SetVIPData(rawData);
            }

            // The player's VIP level marks the row in the VIP list and picks the percentage in
            // Completing.
            _userVIPLevel = BCModel.Api.Player.InfoBase.VIPLevel;
            VIPBonusView.SetData(_userVIPLevel, DailyWheelConfigData.VIPBonuses);
            
            if (BCConfig.Api.M_Language == "vn")
            {
                TitleImage.SetSprite("vongquay7");
            }
            else
            {
                TitleImage.SetSprite("vongquay7_eng");
            }
            
            BCUtils.AddClickListener(SkipButton, "Daily Wheel", OnSkipButtonClick);

            BCGameController.Api.GetEventDailyWheel(dataResponse =>
            {

                _loginDays = dataResponse.Get<int>("login_days");
                foreach (var wheelBonus in DailyWheelConfigData.WheelBonuses)
                {
                    // Each wheel view gets its ID, this view as config source and the login days,
                    // and its spin button is routed to SpinWheel.
                    WheelBonusView[wheelBonus.Key].SetData(wheelBonus.Key, this, _loginDays);
                    WheelBonusView[wheelBonus.Key].ClickSpinButtonAction = SpinWheel;
                }
                LoginDaysTxt.SetLocalize("ID_GUI_DAY_N", _loginDays.ToString());
                
                var wheelResults = dataResponse.Get<List<object>>("details");
                if (wheelResults != null && wheelResults.Count > 0)
                {
                    wheelResult = new Dictionary<int, int>();
                    // eventDetailId names the wheel and id the segment it will land on; Add throws
                    // on a repeated wheel.
                    foreach (Dictionary<string, object> wheel in wheelResults)
                    {
                        var eventDetailId = wheel.Get<int>("eventDetailId");
                        var value = wheel.Get<int>("id");
                        wheelResult.Add(eventDetailId, value);
                    }
                }
                
                BCViewHelper.Api.HideLoading();
                LeanTween.scale(gameObject, Vector3.one, 0.5f);
            });
        }

        private IEnumerator RemoveWaitingBug()
        {
            yield return new WaitForSeconds(3f);
            BCViewHelper.Api.HideLoading();
        }
        

        public void ActiveWheel(int wheelID)
        {
            _canSpin = true;
            _currentWheelID = wheelID;
            
            // Every wheel goes behind the fader, then the active wheel is moved above it, so only
            // that wheel shows over the fader.
            HideAllWheels();

            WheelBonusView[wheelID].transform.SetAsLastSibling();
        }


        private void HideAllWheels()
        {
            foreach (var dailyWheelBonusView in WheelBonusView)
            {
                if (dailyWheelBonusView !=  null)
                {
                    dailyWheelBonusView.transform.SetAsFirstSibling();
                }
            }
            WheelFaderTrans.SetAsLastSibling();
        }

        public void OnSkipButtonClick()
        {
            SkipButton.gameObject.SetActive(false);
            Time.timeScale = _skipTimeScale;
            _isSkip = true;
            // Skipping while a wheel waits to be spun starts it at once; later wheels are spun
            // from AddGold.
            if (_canSpin)
            {
                SpinWheel(_currentWheelID);
            }
        }
        
        public void SpinWheel(int wheelID)
        {
            if (!_canSpin)
            {
                return;
            }
            _canSpin = false;
            
            WheelBonusView[wheelID].SpinWheel(wheelResult[wheelID], () =>
            {
                var goldAdd =  DailyWheelConfigData.WheelBonuses[wheelID].WheelBonusValues[wheelResult[wheelID]];
                // Wheel 3 multiplies the running total and shows the value with an x in red; the
                // others add it with a plus in yellow. Example: 500 and 1000 from wheels 1 and 2,
                // then a value of 2 on wheel 3, give 3000.
                if (wheelID == 3)
                {
                    BCObjectPool.Api.GetEffectAsync("floatingtextadd", floatingtextGo =>
                    {
                        floatingtextGo.transform.SetParent(GoldFloatPos, false);
                        floatingtextGo.SetActive(true);
                        var floatingtext = floatingtextGo.GetComponent<BCFloatingText>();
                        floatingtext.SetData(goldAdd, "x", "#FF2626FF");
                    
                        Destroy(floatingtextGo, 1.5f);
                    });
                    _totalGoldAdd *= goldAdd;
                }
                else
                {
                    BCObjectPool.Api.GetEffectAsync("floatingtextadd", floatingtextGo =>
                    {
                        floatingtextGo.transform.SetParent(GoldFloatPos, false);
                        floatingtextGo.SetActive(true);
                        var floatingtext = floatingtextGo.GetComponent<BCFloatingText>();
                        floatingtext.SetData(goldAdd, "+", "#FFFF66FF");
                    
                        Destroy(floatingtextGo, 1.5f);
                    });
                    _totalGoldAdd += goldAdd;
                }
                // The running total, not only this prize, is passed on for display.
                StartCoroutine(AddGold(wheelID, _totalGoldAdd));
            });
        }

        private IEnumerator AddGold(int wheelID, long goldAdd)
        {
            yield return new WaitForSeconds(0.05f);
            if (!WheelBonusTxt.gameObject.activeInHierarchy)
            {
                WheelBonusTxt.gameObject.SetActive(true);
            }
            WheelBonusTxt.SetGold(goldAdd, 0, 0.02f);
            yield return new WaitForSeconds(1f);
            // The next wheel is the next ID; without a server result for it, the sequence ends.
            wheelID++;
            if (wheelResult.ContainsKey(wheelID))
            {
                ActiveWheel(wheelID);
                if (_isSkip)
                {
                    SpinWheel(_currentWheelID);
                }
            }
            else
            {
                StartCoroutine(Completing());
            }
        }

        private IEnumerator Completing()
        {
            yield return new WaitForSeconds(0.05f);
            VIPBonusTxt.gameObject.SetActive(true);
            // Shows the VIP percentage, then computes the total once that counter finishes; 3000
            // at 110 percent gives 3000*110/100 = 3300, cast to long for display.
            VIPBonusTxt.SetGold(DailyWheelConfigData.VIPBonuses[_userVIPLevel], 0, 0.02f, () =>
            {
                _totalGold = _totalGoldAdd * DailyWheelConfigData.VIPBonuses[_userVIPLevel] / 100f;
                if (!TotalGoldTxt.gameObject.activeInHierarchy)
                {
                    TotalGoldTxt.gameObject.SetActive(true);
                }

                TotalGoldTxt.SetGold((long)_totalGold,0 , 0.02f, () =>
                {
                    SkipButton.gameObject.SetActive(false);
                    StartCoroutine(Quit());
                });
            } );
        }

        private IEnumerator Quit()
        {
            yield return new WaitForSeconds(0.05f);
            BCGameController.Api.SendEventDailyWheelSpin(dataResponse =>
            {
                // The server reply is only logged.
                DebugX.Log("SendEventDailyWheelSpin: " + dataResponse);
            });

            Time.timeScale = 1f;

            yield return new WaitForSeconds(1f);
            BCObjectPool.Api.GetEffectAsync("BigFishFX", bigEffectGo =>
            {
                bigEffectGo.transform.SetParent(BCViewHelper.Api.System.transform, false);
                bigEffectGo.SetActive(true);
                var effectController = bigEffectGo.GetComponent<BCBigFishFX>();
                // The payout effect flies from the total counter to the player's avatar and is
                // parented to the system view rather than this popup.
                effectController.Init((long)_totalGold, TotalGoldTxt.transform.position, BCGameController.Api.CentralView.PlayerInfo.Avatar.transform.position, true);
                Destroy(bigEffectGo, 2f);
            });
            LeanTween.scale(gameObject, Vector3.zero, 0.75f);
            yield return new WaitForSeconds(1f);
            // The popup is hidden by name one second after its 0.75 second scale-out starts.
            BCViewHelper.Api.PopupNotify.Hide("DailyWheelView");
        }
    }
}
