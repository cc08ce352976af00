/*
 * Drives the battle screen for BCBattleController. Seats in UserInDeskList are indexed by station
 * id, so each per-player call (sit, leave, shot, gold, level, gun values) goes straight to that
 * seat. Update counts down two timers each frame: the jackpot banner's seconds, and the lock-on
 * time, whose expiry turns lock and auto fire off through the controller. Button handlers open
 * popups through BCViewHelper or send to the controller, and the bullet buttons step my gun
 * through its kind's bullet values. InitBattle sets the starting state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The battle screen: the four seats (view stations, mine at the bottom), the contents the fish, bullets, nets and effects go in, the lock-on marker and the bar's buttons.</summary>
    public class BCBattleView : MonoBehaviour
    {
        public BCBattleBackground BackGround;
        public BCBattleLeaderBoardView RightScene_LeaderBoard;
        public BCSkillGroupsView SkillGroupsView;
        public BCWorldBossView WorldBoss;
        public BCRoomQuestView RoomQuest;
        public UserQuestController UserQuest;
        /// <summary>
        /// Indexed by station id; every station id passed in must be below its count.
        /// </summary>
        public List<BCUserInDesk> UserInDeskList = new List<BCUserInDesk>();
        public Transform BulletContent;
        public Transform EffectContent;
        public Transform NetContent;
        public Transform FishContent;
        public Transform TopPriorityContent;
        public bool IsFlipFish;
        public GameObject SettingPanel;
        /// <summary>Shown while lock-on is on; LockLine runs from my gun to the locked fish.</summary>
        public GameObject LockMode;
        public RectTransform LockLine;
        /// <summary>Seconds one press of the lock button keeps lock-on.</summary>
        public float LockTime = 30f;
        /// <summary>Shown in a challenge or tournament: my battle points, rank, the number of players and the time left.</summary>
        public GameObject ChallengeInfo;
        public UnityEngine.UI.Text BattlePointText;
        public UnityEngine.UI.Text RankText;
        public UnityEngine.UI.Text TotalPlayerText;
        public UnityEngine.UI.Text TournamentClassText;
        public TimeLeftController TimeLeft;

        public GameObject ChatPanel;
        public Button ChatMessage;
        /// <summary>The jackpot boss's banner: the jackpot and the seconds the boss stays.</summary>
        public GameObject Jackpot;
        public Text JackpotPriceText;
        public Text JackpotTimeText;

        /// <summary>
        /// Seconds of lock-on left; above zero means lock-on is on.
        /// </summary>
        private float _lockTimeLeft;
        /// <summary>
        /// Seconds left on the jackpot banner; counting stops at zero, and only HideJackpot hides
        /// the banner.
        /// </summary>
        private float _jackpotTimeLeft;
        /// <summary>
        /// Kept from the last ChangeWingView popup so wing changes can update it while it is open.
        /// </summary>
        private BCChangeWingView _changeWingView;

        private void Update()
        {
            if (_jackpotTimeLeft > 0f)
            {
                _jackpotTimeLeft -= Time.deltaTime;
                // Shown rounded up and never below zero: 4.2 s left reads 5, and a final -0.01
                // reads 0.
                JackpotTimeText.text = Math.Ceiling(Math.Max(0f, _jackpotTimeLeft)).ToString();
            }
            if (_lockTimeLeft > 0f)
            {
                _lockTimeLeft -= Time.deltaTime;
                // Only the frame that crosses zero runs this: lock and auto fire go off, the line
                // hides, and LockFishState then hides LockMode because no time is left.
                if (_lockTimeLeft <= 0f)
                {
                    BCBattleController.Api.CheckLockFish(false);
                    BCBattleController.Api.IsAutoFire = false;
                    UpdateUnLockFish();
                    LockFishState();
                }
            }
        }

        /// <summary>Leaving the battle empties the seats.</summary>
        private void OnDisable()
        {
            ResetBattleBoard();
        }

        public void InitBattle()
        {
            SetSettingPanelState(false);
            ChallengeInfo.SetActive(BCConfig.Api.NonBattleGameState());
            // Starts with lock-on off and no line, which also zeroes any lock time left from
            // before.
            LockFishState(false, false);
            UpdateUnLockFish();
        }

        public void ResetBattleBoard()
        {
            foreach (BCUserInDesk desk in UserInDeskList)
            {
                desk.Leave();
            }
        }

        public void OnPreloadComplete()
        {
            BCViewHelper.Api.HideLoading();
        }

        /// <summary>The slow, ice and speed effects still running on the table.</summary>
        public void ResetEffectSkills(List<float> skillEffectTimeLeft)
        {
            // The list must hold at least three values, in the order slow, ice, speed.
            SkillController.Api.SlowSkillEffectTimeLeft = skillEffectTimeLeft[0];
            SkillController.Api.IceSkillEffectTimeLeft = skillEffectTimeLeft[1];
            SkillController.Api.SpeedSkillEffectTimeLeft = skillEffectTimeLeft[2];
        }

        public void SetSettingPanelState(bool isHide)
        {
            SettingPanel.SetActive(!isHide);
        }

        public Vector3 GetGunPosition(int stationId)
        {
            return UserInDeskList[stationId].Gun.transform.position;
        }

        public Vector3 GetBulletPosition(int stationId)
        {
            return UserInDeskList[stationId].Gun.BulletPos();
        }

        public Vector3 GetPlayerAvatarPosition(int stationId)
        {
            return UserInDeskList[stationId].AvatarImage.transform.position;
        }

        public void LockFishState()
        {
            // Lock-on shows while time is left; the line shows only while a fish is locked
            // (LockFishId above zero).
            LockFishState(_lockTimeLeft > 0f, BCBattleController.Api.LockFishId > 0);
        }

        public void LockFishState(bool isShow, bool isLock)
        {
            LockMode.SetActive(isShow);
            // Hiding lock-on also ends its timer, so the next lock press turns it on again.
            if (!isShow)
            {
                _lockTimeLeft = 0f;
            }
            LockLine.gameObject.SetActive(isLock);
        }

        public void UpdateLockFish(Vector2 startPos, Vector2 targetPos, float angle)
        {
            LockLine.gameObject.SetActive(true);
            // The line is centred between both points and stretched along its height to their
            // distance: from (0,0) to (0,10), it sits at (0,5) and is 10 high.
            LockLine.position = (Vector3)(startPos + targetPos) / 2f;
            LockLine.sizeDelta = new Vector2(LockLine.sizeDelta.x, (targetPos - startPos).magnitude);
            // Its length runs along local y, so turning by angle - 90 points that axis at angle
            // degrees from x; my gun is turned to the same angle.
            LockLine.rotation = Quaternion.Euler(0, 0, angle - 90);
            UserInDeskList[BCBattleController.Api.MySelfInfo.StationId].Gun.Rotation(angle);
        }

        public void UpdateUnLockFish()
        {
            LockLine.gameObject.SetActive(false);
        }

        public float CheckLockFishCoolDown()
        {
            // Seconds of lock-on left, or 0 when lock-on is off.
            return _lockTimeLeft;
        }

        public void MySelf(UserInDeskInfo userInDeskInfo)
        {
            // The same seat call as UserCome, with true only for my own seat.
            UserInDeskList[userInDeskInfo.StationId].Sit(userInDeskInfo, true);
        }

        public void UserCome(UserInDeskInfo userInDeskInfo)
        {
            UserInDeskList[userInDeskInfo.StationId].Sit(userInDeskInfo, false);
        }

        public void UserLeft(int stationId)
        {
            UserInDeskList[stationId].Leave();
        }

        /// <summary>The rewards of the levels I gained.</summary>
        public void UserLevelUpAddItem(List<int> suiteCommonIds)
        {
            // Each suite id expands into its rewards, and all of them are shown together in one
            // popup.
            BCViewHelper.Api.PopupNotify.Show("SuiteRewardItemView", go => go.GetComponent<BCSuiteRewardView>().SetData(suiteCommonIds.SelectMany(BCCache.Api.DataConfig.GetSuiteCommonRewards).ToList()));
        }

        /// <summary>The energy skill runs on my seat only.</summary>
        public void SetActiveEnergySkill(int stationId)
        {
            for (int i = 0; i < UserInDeskList.Count; i++)
            {
                UserInDeskList[i].EnergyBar.SetActive(i == stationId);
            }
        }

        public int GetStationIDBaseOnUserID(int userId)
        {
            // Returns -1 when no seat has that user id.
            return UserInDeskList.FindIndex(x => x.UserInfo.UserId == userId);
        }

        public void SetSkillQuantity(EnumIngameSkillType skillType, int id, int quantity, int shopId)
        {
            // Looks up the skill button by skill type, then by id.
            SkillGroupsView.ItemSkillGroups[skillType][id].SetSkillQuantity(skillType, id, quantity);
        }

        public void ChangeChallengeBattlePoint(long battlePoint)
        {
            BattlePointText.text = battlePoint.ToMoneyFormat();
        }

        public void ChangeTournamentClassText(string text)
        {
            TournamentClassText.text = text;
        }

        public void ChangeChallengeTotalPlayer(int totalPlayer)
        {
            TotalPlayerText.text = totalPlayer.ToString();
        }

        public void ChangeChallengeRank(int rank)
        {
            RankText.text = rank.ToString();
        }

        public void InitChallengeTimeLeft(long timeLeft)
        {
            TimeLeft.InitTimeLeft(timeLeft);
        }

        public void ShowJackpot(int remainTime)
        {
            // The countdown starts from the whole seconds given, and Update shows it each frame.
            _jackpotTimeLeft = remainTime;
            Jackpot.SetActive(true);
        }

        public void HideJackpot()
        {
            _jackpotTimeLeft = 0f;
            Jackpot.SetActive(false);
        }

        public void UpdateJackpotPrice(long jackpotPrice)
        {
            JackpotPriceText.text = jackpotPrice.ToMoneyFormat();
        }

        public void UserUpdateLevel(int stationId, int level)
        {
            UserInDeskList[stationId].LevelText.text = level.ToString();
        }

        public void UserUpdateGoldCatchFish(int stationId, long goldReward, long totalGold)
        {
            UserUpdateGold(stationId, totalGold);
        }

        public void UserUpdateGold(int stationId, long totalGold)
        {
            // The seat's stored gold and its text are set together, so they stay equal.
            UserInDeskList[stationId].UserInfo.Gold = totalGold;
            UserInDeskList[stationId].GoldText.text = totalGold.ToMoneyFormat();
        }

        public BulletMultipleInfo GetBulletMultipleFromStationID(int stationId)
        {
            return UserInDeskList[stationId].CurrentBulletMultiple;
        }

        public GunKindInfo GetGunKindFromStationID(int stationId)
        {
            return BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(UserInDeskList[stationId].CurrentGunKindID);
        }

        /// <summary>My shot: the gun turns and fires; a shot is not idling.</summary>
        public void UserShot(int stationId, float angle)
        {
            Shoot(UserInDeskList[stationId], angle);
            // Resets the idle timer kept by BCBattleController.
            BCBattleController.Api.AFKKickTimer = 0f;
        }

        /// <summary>Another player's shot, with their gun, bullet value and gold after it.</summary>
        public void UserShot(int stationId, float angle, int bulletMultiple, int gunID, long totalGold)
        {
            BCUserInDesk desk = UserInDeskList[stationId];
            // A different gun id reloads the gun kind with the new value; the same gun only
            // changes its bullet value.
            if (gunID != desk.CurrentGunKindID)
            {
                desk.UpdateGunKindID(stationId, bulletMultiple, gunID);
            }
            else
            {
                desk.UpdateGunMultiple(bulletMultiple);
            }
            Shoot(desk, angle);
            // The gold after the shot comes with it, so the seat's gold updates with each shot.
            UserUpdateGold(stationId, totalGold);
        }

        private void Shoot(BCUserInDesk desk, float angle)
        {
            desk.Gun.Rotation(angle);
            desk.Gun.PlayAnimShot();
        }

        public void ShowChangeWingView()
        {
            // The popup's view is kept once it loads, for ChangeActiveWing to use.
            BCViewHelper.Api.Popup.Show("ChangeWingView", go => _changeWingView = go.GetComponent<BCChangeWingView>());
        }

        /// <summary>My wing changed: the wing list, if open, marks it.</summary>
        public void ChangeActiveWing(int wingId)
        {
            if (_changeWingView != null && _changeWingView.isActiveAndEnabled)
            {
                _changeWingView.ChangeActiveWing(wingId);
            }
        }

        /// <summary>Opens or closes the preset chat messages (chat_config), each a copy of ChatMessage; picking one sends it to the table.</summary>
        public void OnChatButtonClick()
        {
            ChatPanel.SetActive(!ChatPanel.activeSelf);
            // The list is rebuilt on every click, whether opening or closing, so it follows the
            // current chat config.
            Utils.ClearAllChild(ChatPanel.transform);
            foreach (ChatInfo chat in BCCache.Api.DataConfig.ChatInfos)
            {
                // A local copy per message, so each button's closure sends its own id.
                int chatId = chat.Id;
                Button message = Instantiate(ChatMessage, ChatPanel.transform);
                message.name = "Chat_" + chatId;
                message.gameObject.SetActive(true);
                message.GetComponentInChildren<Text>().text = LanguageManager.api.GetKey(chat.LocId);
                // The panel closes when the server answers the chat request.
                message.AddClickListener("Chat", () => BCBattleController.Api.SendChat(data => ChatPanel.SetActive(false), chatId));
            }
        }

        public void OnSkinButtonClick()
        {
            BCViewHelper.Api.Popup.Show("ChangeSkinIngameView");
        }

        public void OnFishWikiButtonClick()
        {
            BCViewHelper.Api.PopupNotify.Show("FishWikiView");
        }

        public void OnFishWikiNewButtonClick()
        {
            BCViewHelper.Api.PopupNotify.Show("FishWikiView_new");
        }

        public void OnFishRateButtonClick()
        {
            BCViewHelper.Api.Popup.Show("FishRateView");
        }

        public void OnBulletPlusClick()
        {
            ChangeMyBulletMultiple(1);
        }

        public void OnBulletMinusClick()
        {
            ChangeMyBulletMultiple(-1);
        }

        /// <summary>The next or previous bullet value of my gun; the next shot costs it.</summary>
        private void ChangeMyBulletMultiple(int step)
        {
            int stationId = BCBattleController.Api.MySelfInfo.StationId;
            List<BulletMultipleInfo> values = GetGunKindFromStationID(stationId).BulletMultiple;
            // IndexOf finds the current value in the kind's list, and the step is clamped to its
            // ends. Example with values 10, 20, 50 at 20: plus gives 50, and plus again stays at
            // 50; a value not in the list (-1) plus one gives 10.
            int index = Math.Clamp(values.IndexOf(GetBulletMultipleFromStationID(stationId)) + step, 0, values.Count - 1);
            UserInDeskList[stationId].UpdateGunMultiple(values[index].Money);
        }

        /// <summary>The lock button: lock-on for LockTime seconds (the next tap on a fish locks it and fires at it), or off again.</summary>
        public void OnLockButtonClick()
        {
            // A press while time is left turns lock-on off; otherwise it turns it on. Example with
            // LockTime 30: the first press sets 30 s, and a press 10 s later clears it and stops
            // auto fire.
            bool isOn = _lockTimeLeft <= 0f;
            BCBattleController.Api.CheckLockFish(isOn);
            if (!isOn)
            {
                BCBattleController.Api.IsAutoFire = false;
                UpdateUnLockFish();
            }
            _lockTimeLeft = isOn ? LockTime : 0f;
            LockFishState();
        }

        public void OnQuitButtonClick()
        {
            BCConfig.Api.GameBattleData.QuitBattle(null);
        }
    }
}
