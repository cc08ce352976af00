/*
 * Runs a timed three-choice hand game in a popup. SetData resets the board and wires the buttons.
 * A button press goes through Play to ShowResult, which spins the opponent image for two seconds
 * and then asks the battle controller for the round outcome. Update counts the session timer down,
 * holds the AFK timer at zero, and draws the opponent image, either cycling or showing the
 * server's pick. A round ends either in Reset, which readies the next round and animates the gold
 * texts, or in Quit, which sends the final gold to FishGameQuit and hides the popup; the _isQuit
 * flag lets Quit run only once.
 */
using Studio.BC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class OneTwoThreeView : MonoBehaviour
    {
        public ImageUIHelper TitleImage;
        public Text2 TimeDurationtxt;
        public Text2 TimesPlaytxt;
        public Text2 CatchFishGoldtxt;
        public Text2 RewardGoldtxt;
        public Text2 CurrentGoldtxt;

        public ImageUIHelper ServerSelectedImage;
        public ImageUIHelper ServerWaitingImage;
        public GameObject VSObject;
        public ImageUIHelper PlayerSelectedImage;
        public ImageUIHelper PlayerWaitingImage;

        public Button ScissorsButton;
        public GameObject ScissorButtonEffect;
        public Button HammerButton;
        public GameObject HammerButtonEffect;
        public Button BagButton;
        public GameObject BagButtonEffect;

        public GameObject[] ResultFXObjects;

        public Button QuitButton;

        /// <summary>
        /// Seconds between opponent-image frames. The server's pick also waits for the next such
        /// tick before it is shown.
        /// </summary>
        float _animatingServerImageTimeCounterThreshHold = 0.25f;
        float _delayFade = 0.25f;
        /// <summary>
        /// Sprite names are indexed by the OneTwoThreeType value, 1 to 3; slot 0 stays null so an
        /// enum cast can index the array directly.
        /// </summary>
        string[] asset2dArray;
        /// <summary>
        /// The Temp fields hold what the texts currently show, and the plain fields hold the latest
        /// server values; Reset tweens each text from the Temp value to the plain one.
        /// </summary>
        long _currentTempGold;
        long _currentGold;
        long _prizeTempGold;
        long _prizeGold;

        bool _isAnimatingServerImage;
        /// <summary>
        /// Cycles 1 to 3 while the opponent image spins.
        /// </summary>
        int _animatingServerImageCounter;
        float _animatingServerImageTimeCounter;
        float _timeDurationCounter;
        bool _isQuit;
        /// <summary>
        /// The server's pick from the last response; 0 means nothing is waiting to be shown.
        /// </summary>
        int _oneTwoThreeID;

        

        /// <summary>
        /// Sets up a fresh session: it fills the sprite table, clears every flag and the server
        /// pick, sets both gold pairs to their starting values, shows the waiting images, enables
        /// the buttons and starts the duration timer.
        /// </summary>
        public void SetData(long currentGold, long prizeGold)
        {
            asset2dArray = new string[4];
            asset2dArray[1] = "123_keo";
            asset2dArray[2] = "123_bua";
            asset2dArray[3] = "123_bao";

            if (BCConfig.Api.M_Language == "vn")
            {
                TitleImage.SetSprite("text_oantuti");
            }
            else
            {
                TitleImage.SetSprite("text_oantuti_eng");
            }

            _isQuit = false;
            _isAnimatingServerImage = false;
            // Starting at 1 means the first spin frame advances to index 2.
            _animatingServerImageCounter = 1;
            _oneTwoThreeID = 0;

            _currentTempGold = currentGold;
            _currentGold = currentGold;

            _prizeTempGold = prizeGold;
            _prizeGold = prizeGold;

            ServerSelectedImage.gameObject.SetActive(false);
            PlayerSelectedImage.gameObject.SetActive(false);

            ServerWaitingImage.gameObject.SetActive(true);
            PlayerWaitingImage.gameObject.SetActive(true);

            // Removes leftovers parented here, such as the pick effect that Update attaches to
            // this image.
            Utils.ClearAllChild(ServerSelectedImage.transform);
            ActiveOneTwoThreeButtons(true);
            VSObject.SetActive(true);

            ShowAllResultFXObject(false);

            // The countdown is in seconds from config. Once it reaches zero, Update calls Quit.
            _timeDurationCounter = BCCache.Api.DataConfig.OneTwoThreeConfigData.DurationTime;
            TimeDurationtxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIME_DURATION", new string[]{BCCache.Api.DataConfig.OneTwoThreeConfigData.DurationTime.ToString()});
            // Both placeholders get TimesPlay, so at the start the text reads the full count over
            // the full count, for example 3 and 3.
            TimesPlaytxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIMESPLAY", new string[] { BCCache.Api.DataConfig.OneTwoThreeConfigData.TimesPlay.ToString(), BCCache.Api.DataConfig.OneTwoThreeConfigData.TimesPlay.ToString() });            
            CatchFishGoldtxt.text = _currentGold.ToString();
            RewardGoldtxt.text = prizeGold.ToString();
            CurrentGoldtxt.text = _currentGold.ToString();
            BCUtils.AddClickListener(ScissorsButton, "Fish_Game_One_Two_Three", () =>
            {
                Play(OneTwoThreeType.KEO);
            });
            BCUtils.AddClickListener(HammerButton, "Fish_Game_One_Two_Three", () =>
            {
                Play(OneTwoThreeType.BUA);
            });
            BCUtils.AddClickListener(BagButton, "Fish_Game_One_Two_Three", () =>
            {
                Play(OneTwoThreeType.BAO);
            });

            BCUtils.AddClickListener(QuitButton, "Fish_Game_One_Two_Three", () =>
            {
                StartCoroutine(Quit(0f));
            });

            // A pop-in: the view grows from zero scale to full size over _delayFade, which is 0.25
            // s.
            gameObject.transform.localScale = Vector3.zero;
            LeanTween.scale(gameObject, Vector3.one, _delayFade);
        }

        void Update()
        {
            if (_timeDurationCounter > 0f)
            {
                _timeDurationCounter -= Time.deltaTime;
                // Shows whole seconds truncated; for example, 4.7 s left shows as 4.
                TimeDurationtxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIME_DURATION", new string[] { ((int)_timeDurationCounter).ToString() });
            }
            else if (!_isQuit)
            {
                // The _isQuit check keeps a new Quit coroutine from starting every frame after the
                // timer expires.
                StartCoroutine(Quit(0f));
            }

            if (BCBattleController.Api != null)
            {
                // Holds the battle's AFK timer at zero every frame while this view updates.
                BCBattleController.Api.AFKKickTimer = 0f;
            }

            // Time accumulates in the else branch. On the frame it reaches 0.25 s it resets to
            // zero and one image step runs, so any time over the threshold is dropped.
            if (_animatingServerImageTimeCounter >= _animatingServerImageTimeCounterThreshHold)
            {
                _animatingServerImageTimeCounter = 0f;
                if (_isAnimatingServerImage)
                {
                    DebugX.Log(_animatingServerImageCounter);
                    // Cycles the frames 1→2→3→1.
                    if (_animatingServerImageCounter >= 3)
                    {
                        _animatingServerImageCounter = 1;
                    }
                    else
                    {
                        _animatingServerImageCounter++;
                    }
                    
                    ServerSelectedImage.SetSprite(asset2dArray[_animatingServerImageCounter]);
                }
                else if (_oneTwoThreeID > 0) 
                {
                    // After the spin stops, the server's pick shows once on the next tick, with a
                    // pooled effect that is destroyed after 2 s. Clearing the ID afterwards keeps
                    // it from being shown again.
                    ServerSelectedImage.SetSprite(asset2dArray[_oneTwoThreeID]);
                    BCObjectPool.Api.GetEffectAsync("OneTwoThreeServerImageFX", (ImageFX) =>
                    {
                        ImageFX.transform.SetParent(ServerSelectedImage.transform, false);
                        ImageFX.SetActive(true);
                        ImageFX.transform.localPosition = Vector3.zero;
                        Destroy(ImageFX, 2f);
                    });
                    _oneTwoThreeID = 0;
                }
            }
            else 
            {
                _animatingServerImageTimeCounter += Time.deltaTime;
            }
        }

        /// <summary>
        /// Quit runs only once. After the delay it launches a BigFishFX from the quit button to
        /// this player's gun when gold is above zero, then reports _currentGold through
        /// FishGameQuit; the shrink and the hide happen only in that call's response callback.
        /// </summary>
        IEnumerator Quit(float delayQuitTime)
        {
            if (_isQuit) yield break;
            _isQuit = true;
            yield return new WaitForSeconds(delayQuitTime);

            // The player's station ID picks which gun position the gold effect flies to.
            int stationID = BCBattleController.Api.MySelfInfo.StationId;
            Vector3 gunPos = BCBattleController.Api.BattleView.GetGunPosition(stationID);

            if (_currentGold > 0) 
            {
                BCObjectPool.Api.GetEffectAsync("BigFishFX", (bigEffectGo) =>
                {
                    bigEffectGo.transform.SetParent(BCBattleController.Api.BattleView.EffectContent, false);
                    bigEffectGo.SetActive(true);

                    var bigFishFX = bigEffectGo.GetComponent<BCBigFishFX>();
                    bigFishFX.Init(_currentGold, QuitButton.gameObject.transform.position, gunPos);
                });
            }

            BCBattleController.Api.FishGameQuit((dataResponse) =>
            {
                LeanTween.scale(gameObject, Vector3.zero, _delayFade);
                StartCoroutine(Hide(_delayFade));
            }, _currentGold);
        }

        /// <summary>
        /// Waits for the shrink tween to finish before removing the popup by name.
        /// </summary>
        IEnumerator Hide(float delayHide)
        {
            yield return new WaitForSeconds(delayHide);
            BCViewHelper.Api.Popup.Hide("OneTwoThreeView");
        }

        /// <summary>
        /// Disables all three choices and the quit button so nothing else can start during a round;
        /// Reset turns them back on.
        /// </summary>
        public void Play(OneTwoThreeType chooseType)
        {
            ActiveOneTwoThreeButtons(false);

            PlayerSelectedImage.SetSprite(asset2dArray[(int)chooseType]);
            PlayerSelectedImage.gameObject.SetActive(true);
            PlayerWaitingImage.gameObject.SetActive(false);

            // Timeline: 0.05 s pause, then 2 s of spinning, and only then the server request.
            StartCoroutine(ShowResult(chooseType));
        }

        private void ActiveOneTwoThreeButtons(bool isActive)
        {
            ScissorsButton.interactable = isActive;
            ScissorButtonEffect.SetActive(isActive);

            HammerButton.interactable = isActive;
            HammerButtonEffect.SetActive(isActive);

            BagButton.interactable = isActive;
            BagButtonEffect.SetActive(isActive);

            QuitButton.interactable = isActive;
        }

        private IEnumerator ShowResult(OneTwoThreeType chooseType)
        {
            yield return new WaitForSeconds(0.05f);

            ServerSelectedImage.gameObject.SetActive(true);
            ServerWaitingImage.gameObject.SetActive(false);
            _isAnimatingServerImage = true;

            yield return new WaitForSeconds(2f);
            
            _isAnimatingServerImage = false;

            // The response carries the plays left, the server's pick (shown by Update), the new
            // gold values and the result code, which is cast to OneTwoThreeResultType.
            BCBattleController.Api.FishGamePlay((dataResponse) =>
            {
                var timesPlayLeft = Utils.Get<int>(dataResponse, "times_play_left", true);
                _oneTwoThreeID = Utils.Get<int>(dataResponse, "one_two_three_id", true);
                _currentGold = Utils.Get<long>(dataResponse, "current_gold", true);
                _prizeGold = Utils.Get<long>(dataResponse, "prize_gold", true);
                var result = (OneTwoThreeResultType)Utils.Get<int>(dataResponse, "result", true);

                // With no plays left, a win or a draw quits after 1 s with the new gold and skips
                // the result effects. A loss still goes through the THUA case below.
                if (timesPlayLeft <= 0 && result != OneTwoThreeResultType.THUA)
                {
                    StartCoroutine(Quit(1f));
                    return;
                }
                VSObject.SetActive(false);

                switch (result)
                {
                    // A win updates the remaining-plays text and shows the first effect object,
                    // then Reset after 3 s flags the win for the extra gun effect.
                    case OneTwoThreeResultType.THANG:
                        TimesPlaytxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIMESPLAY", new string[] { timesPlayLeft.ToString(), BCCache.Api.DataConfig.OneTwoThreeConfigData.TimesPlay.ToString() });
                        StartCoroutine(ShowResultFXObject(OneTwoThreeResultType.THANG, 3f));                        
                        StartCoroutine(Reset(3f, true));
                        break;
                    case OneTwoThreeResultType.THUA:
                        // Zeroing the gold locally makes Quit report 0 and skip the BigFishFX. No
                        // Reset follows, so the buttons stay disabled until the popup hides at 2.2
                        // s.
                        _currentGold = 0;
                        _prizeGold = 0;
                        ServerSelectedImage.gameObject.SetActive(true);
                        ServerWaitingImage.gameObject.SetActive(false);
                        StartCoroutine(ShowResultFXObject(OneTwoThreeResultType.THUA, 2f));
                        StartCoroutine(Quit(2.2f));
                        break;
                    // A draw updates the remaining-plays text, shows the third effect object and
                    // resets after 2 s without the win effect.
                    case OneTwoThreeResultType.HOA:
                        TimesPlaytxt.SetLocalize("ID_GUI_ONE_TWO_THREE_TIMESPLAY", new string[] { timesPlayLeft.ToString(), BCCache.Api.DataConfig.OneTwoThreeConfigData.TimesPlay.ToString() });
                        ServerSelectedImage.gameObject.SetActive(true);
                        ServerWaitingImage.gameObject.SetActive(false);
                        StartCoroutine(ShowResultFXObject(OneTwoThreeResultType.HOA, 2f));
                        StartCoroutine(Reset(2f, false));
                        break;                    
                }
            }, (int)chooseType, _currentGold);
        }

        private void ShowAllResultFXObject(bool isActive)
        {
            foreach (var obj in ResultFXObjects)
            {
                obj.SetActive(isActive);
            }
        }

        /// <summary>
        /// Waits 1 s so the server's pick shows first, then shows only the effect at index type −
        /// 1: THANG is 0, THUA is 1 and HOA is 2. ResultFXObjects must hold at least three entries
        /// in that order.
        /// </summary>
        private IEnumerator ShowResultFXObject(OneTwoThreeResultType type, float showDuration)
        {
            yield return new WaitForSeconds(1f);
            
            foreach (var obj in ResultFXObjects)
            {
                obj.SetActive(false);
            }
            ResultFXObjects[(int)type - 1].SetActive(true);
            StartCoroutine(HideResultFXObject(ResultFXObjects[(int)type - 1], showDuration));
        }

        private IEnumerator HideResultFXObject(GameObject fxObject, float showDuration)
        {
            yield return new WaitForSeconds(showDuration);
            fxObject.SetActive(false);
        }

        /// <summary>
        /// Returns the board to its waiting state for the next round. Gold texts are tweened over 1
        /// s only when the value went up, for example from 1000 to 1500. The Temp value catches up
        /// in the tween's completion callback, so a decrease leaves the text and the Temp value as
        /// they were.
        /// </summary>
        private IEnumerator Reset(float delayReset, bool isWinning)
        {
            yield return new WaitForSeconds(delayReset);
            
            _oneTwoThreeID = 0;

            ServerSelectedImage.gameObject.SetActive(false);
            PlayerSelectedImage.gameObject.SetActive(false);

            ServerWaitingImage.gameObject.SetActive(true);
            PlayerWaitingImage.gameObject.SetActive(true);

            ActiveOneTwoThreeButtons(true);
            VSObject.SetActive(true);

            if (_currentTempGold < _currentGold)
            {
                LeanTween.value(gameObject, (float value) =>
                {
                    CurrentGoldtxt.text = ((int)value).ToString();
                }, _currentTempGold, _currentGold, 1f).setOnComplete(() =>
                {
                    _currentTempGold = _currentGold;
                });
            }

            if (_prizeTempGold < _prizeGold)
            {
                LeanTween.value(gameObject, (float value) =>
                {
                    RewardGoldtxt.text = ((int)value).ToString();
                }, _prizeTempGold, _prizeGold, 1f).setOnComplete(() =>
                {
                    _prizeTempGold = _prizeGold;
                });
            }

            // On a win, a pooled change_gun effect plays on the quit button for 2 s.
            if (isWinning)
            {
                BCObjectPool.Api.GetEffectAsync("change_gun", (changeGunGo) =>
                {
                    changeGunGo.transform.SetParent(QuitButton.transform, false);
                    changeGunGo.SetActive(true);
                    changeGunGo.transform.localPosition = Vector3.zero;
                    Destroy(changeGunGo, 2f);
                });
            }
        }
    }
}
