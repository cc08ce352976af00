/*
 * Runs one fish-shooting battle: server commands arrive through OnServerResponse and are routed to
 * handlers that update the local player's UserInfo, the seat views in BattleView, and the
 * registries of fish, fish paths and bullets. Each frame, Update turns the pointer, fish locking
 * or auto-fire into shots that go out as fire requests and also appear as locally pooled bullets.
 * Server station numbers pass through GetStationView, which swaps 0↔2 and 1↔3 when the local
 * player sits at station 2 or 3, and angles are mirrored through GetAngleView in the same case.
 * OnEnable resets all state and, in battle state, opens the connection; OnDisable, QuitBattle and
 * BattleDisconnect undo it. Catch responses drive fish deaths, gold and medal effects, and the
 * special-fish chains (king, bomb, black hole, lightning, wheel), which report extra catches for
 * the local player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Studio.Socket;
using Studio.Utility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Studio.BC
{
    /// <summary>
    /// OnServerResponse is the handler passed to BCBattleService.Api.Init in LoginBattle(), so
    /// every battle command reaches this component through it.
    /// </summary>
    public class BCBattleController : MonoBehaviour, ISServerResponse
    {
        /// <summary>
        /// Set in OnEnable and set back to null on a successful quit and in BattleDisconnect; the
        /// wheel delivery callback checks it for null to tell whether the battle is still running
        /// when a delayed effect fires.
        /// </summary>
        public static BCBattleController Api;

        /// <summary>
        /// When true, Update fires whenever the delay and state gates pass, with no mouse button
        /// held; LockFish turns it on as soon as a fish is locked.
        /// </summary>
        public bool IsAutoFire = false;
        /// <summary>
        /// Invoked once ROOM_INFO has been fully applied, and again at the end of
        /// ChallengeRoomInfo.
        /// </summary>
        public System.Action OnInitCompleted = null;
        /// <summary>
        /// Stored by QuitBattle and invoked only when the USER_QUIT_BATTLE reply carries ec 0.
        /// </summary>
        public System.Action OnQuitComplete = null;
        public BCBattleView BattleView = null;
        /// <summary>
        /// Keyed by FishId. AddFish keeps the first object registered for an id, and values can be
        /// destroyed Unity objects, so readers check both ContainsKey and != null before use.
        /// </summary>
        public Dictionary<int, BCFish> FishManager = null;
        /// <summary>
        /// Every active fish path; RemovePathFish also keeps the boss count in step when a boss
        /// path leaves.
        /// </summary>
        List<BCFishPath> _pathManager = null;
        /// <summary>
        /// Bullets fired by any seat; they are destroyed when the app resumes from pause and in
        /// ClearAll.
        /// </summary>
        List<BCBullet> _bulletManager = null;

        /// <summary>
        /// Maps a server station to the station drawn on screen. It stays empty unless the local
        /// player sits at station 2 or 3, and then holds 0→2, 1→3, 2→0, 3→1, which is its own
        /// inverse, so GetStationView converts in both directions.
        /// </summary>
        Dictionary<int, int> _stationViewManager = null;
        /// <summary>
        /// GetAngleView only checks whether a key is present, so once LoginBattle fills all four
        /// stations every station yields -1; the float values stored here are not read.
        /// </summary>
        Dictionary<int, float> _stationAngleViewManager = null;

        /// <summary>
        /// Time.realtimeSinceStartup of the last accepted shot. Update compares it with
        /// M_BulletDelay; LoginBattle and a new lock also set it to now, so the next shot waits a
        /// full delay.
        /// </summary>
        float _timeLastShot = 0f;
        float _battleBoardScaleValue = 0f;
        /// <summary>
        /// Advanced by deltaTime every frame and set to 0 when the local player is shown a large
        /// medal, giving InstanceFishFx a cooldown against M_MedalEffectTime.
        /// </summary>
        float _medalEffectTime = 0f;
        /// <summary>
        /// Size, as an int, of the fish behind the last large local medal; a fish of a higher size
        /// shows a new large medal even during the cooldown.
        /// </summary>
        int _medalEffectID = 0;

        /// <summary>
        /// Set to false by LoginBattle and to true when the server reports the local station
        /// leaving.
        /// </summary>
        private bool _isUserLeft = true;
        /// <summary>
        /// Id of the locked fish, 0 meaning no lock. It is public and read when aiming, when
        /// validating the lock each frame and when a caught fish was the locked one.
        /// </summary>
        public int LockFishId = 0;
        /// <summary>
        /// One is added per SPAWN_BOSS and one is taken off per boss path removed; reaching zero
        /// restarts the background music.
        /// </summary>
        private int _bossCount = 0;
        private int _otherUserInfoID = 0;
        private int _otherUserInfoStationID = 0;
        private OtherUserInfoView _otherUserInfoViewGo = null;

        private bool _isShowIdleTimeoutWarning = false;
        /// <summary>
        /// True while the player is expected to tap a fish to lock it; LockFish raycasts a fresh
        /// click only in this mode or while a lock exists.
        /// </summary>
        public bool IsCheckLockFish = false;
        /// <summary>
        /// Grows by deltaTime in frames that reach the idle check. It is public, and within this
        /// class it is zeroed only in OnEnable; at or above AFKKickThreshHold a quit is requested.
        /// </summary>
        public float AFKKickTimer = 0f;
        /// <summary>
        /// Makes sure the idle kick sends its quit request only once per enable.
        /// </summary>
        private bool _isKicked = false;

        /// <summary>
        /// Parsed in LoginBattle(Dictionary), with StationId then replaced by its view station.
        /// Most handlers read it, so they rely on LOGIN_BATTLE having been handled first.
        /// </summary>
        public UserInfo MySelfInfo = null;

        /// <summary>
        /// ShowNotEnoughMoneyBox builds a confirm box only while this is null; nothing in this
        /// class sets it back to null.
        /// </summary>
        private BCConfirmBox _confirmNoMoney = null;

        #region UNITY_FUNC

        void OnEnable()
        {
            // Api is set before anything else in OnEnable so that components started below can
            // reach this controller through the static field.
            Api = this;
            AFKKickTimer = 0;
            _isKicked = false;
            LockFishId = 0;
            IsAutoFire = false;
            IsCheckLockFish = false;
            _isUserLeft = true;
            _bossCount = 0;
            _isShowIdleTimeoutWarning = false;
            _timeLastShot = 0;
            _medalEffectTime = 0;
            
            PlaySoundBackground();
            
            // Fresh registries on every enable, so nothing from a previous battle is carried over;
            // OnDisable has already destroyed the old objects through ClearAll.
            _pathManager = new List<BCFishPath>();
            FishManager = new Dictionary<int, BCFish>();
            _bulletManager = new List<BCBullet>();
            _stationViewManager = new Dictionary<int, int>();
            _stationAngleViewManager = new Dictionary<int, float>();
            BattleView = GetComponent<BCBattleView>();
            // BackGround may be unassigned, so the fade is only requested when it exists.
            if (BattleView.BackGround != null)
            {
                BattleView.BackGround.BackgroundFadeAway(false);
            }
            StartLoadResource();
            // Resource updates from the game controller are routed into UpdateUserResourceResponse
            // while the battle is enabled; OnDisable unhooks them.
            BCGameController.Api.OnUpdateBattleResources = UpdateUserResourceResponse;
            // Only the plain battle state opens the connection here. ExtendServerJoined(1) is
            // matched by ExtendServerLeft(1) in OnDisable, BattleDisconnect and a successful
            // USER_QUIT_BATTLE.
            if (BCConfig.Api.GameState == GAME_STATE.BATTLE)
            {
                BCGameService.Api.ExtendServerJoined(1);
                LoginBattle();
            }

            // Outside demo, a lobby state is moved to BATTLE; OnDisable and BattleDisconnect move
            // it back under the same condition.
            if (BCConfig.Api.LobbyState == GAME_STATE.LOBBY && !BCConfig.Api.DemoGameState())
            {
                BCConfig.Api.LobbyState = GAME_STATE.BATTLE;
            }
        }

        void OnDisable()
        {
            // Matches the ExtendServerJoined(1) made in OnEnable, on the same GameState check.
            if (BCConfig.Api.GameState == GAME_STATE.BATTLE)
            {
                BCGameService.Api.ExtendServerLeft(1);
            }
            // Unhooks the resource callback set in OnEnable, so later updates no longer reach this
            // disabled component.
            BCGameController.Api.OnUpdateBattleResources = null;
            if ( BCConfig.Api.LobbyState == GAME_STATE.BATTLE && !BCConfig.Api.DemoGameState() )
            {
                BCConfig.Api.LobbyState = GAME_STATE.LOBBY;
            }
            // GameState always returns to LOBBY, whatever battle mode was active.
            BCConfig.Api.GameState = GAME_STATE.LOBBY;
            // ClearAll closes the battle socket and destroys every bullet, path and fish before
            // the skill controller is reset.
            ClearAll();
            SkillController.Api.OnSkillCompleteAction(0);

        }

        void Update()
        {
            // The medal cooldown advances on every frame, including frames that return early
            // below.
            _medalEffectTime += Time.deltaTime;

            // LockFish returns false when this frame's click was used to lock or unlock a fish.
            // The frame then ends before the idle timer grows and before any shot, so a lock tap
            // never also fires.
            if (!LockFish(CheckPointer()))
            {
                return;
            }

            // Once the idle time reaches the threshold, a single quit is requested and the timeout
            // message appears only after the quit reply succeeds. Example: threshold 60, the timer
            // passes 60 in one frame, _isKicked becomes true and no second request follows.
            if (AFKKickTimer >= BCConfig.Api.AFKKickThreshHold && !_isKicked)
            {
                _isKicked = true;
                QuitBattle(() =>
                {
                    var message = LanguageManager.api.GetKey("ID_GUI_SYSTEM_IDLE_TIMEOUT");
                    BCViewHelper.Api.ShowMessageBox(message);
                    
                });
            }
            else
            {
                AFKKickTimer += Time.deltaTime;
            }
            
            
            
            // A shot needs, in order: a skill ready to cast, the pointer not over UI, the mouse
            // held or pressed or auto-fire on, the bullet delay elapsed and an all-battle state.
            // Example: delay 0.2 and last shot at 10.0 give the next shot at 10.2 or later.
            float bulletDelay = BCConfig.Api.M_BulletDelay;
            //Neu skill dang loading thi khong cho dan
            if (SkillController.Api.IsReadyCastSkill)
            {
                //Neu trong over item select thi khong cho dan
                if (!CheckPointer())
                {
                    if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || IsAutoFire)
                    {
                        if (Time.realtimeSinceStartup - _timeLastShot >= bulletDelay && BCConfig.Api.AllBattleGameState())
                        {
                            // Outside demo, each accepted shot calls SetSettingPanelState(true)
                            // and hides the leaderboard.
                            if (!BCConfig.Api.DemoGameState())
                            {
                                BattleView.SetSettingPanelState(true);
                                BattleView.RightScene_LeaderBoard.HideLeaderBoard();
                            }

                            // The timestamp is taken before the task-button, range and skill
                            // checks, so the delay still applies when the shot is then dropped.
                            _timeLastShot = Time.realtimeSinceStartup;
                            BattleView.UserInDeskList[MySelfInfo.StationId].OnHideTaskButtonClick();
                            BattleView.SkillGroupsView.HideAllExtraSkills();
                            Vector3 targetPos;
                            // A lock is used only while the fish is registered and not destroyed;
                            // otherwise the id sent with the shot becomes 0 and the aim follows
                            // the pointer, converted through Camera.main.
                            int lockedFishId = LockFishId;
                            if (lockedFishId > 0 && FishManager.ContainsKey(lockedFishId) && FishManager[lockedFishId] != null)
                            {
                                targetPos = FishManager[lockedFishId].transform.position;
                            }
                            else
                            {
                                lockedFishId = 0;
                                targetPos = Camera.main.ScreenToWorldPoint( Input.mousePosition);
                            }

                            // Angles are measured from the gun position, not the bullet muzzle
                            // used later to place the bullet.
                            Vector3 position = BattleView.GetGunPosition(MySelfInfo.StationId);
                            Vector3 direction = (targetPos - position).normalized;
                            // Atan2 gives degrees from the +x axis. Example: gun at (0,-3) and
                            // target at (3,0) give direction (0.707, 0.707) and 45°.
                            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

                            // While the seat's task button is shown, neither a bullet nor a skill
                            // is fired.
                            if (!BattleView.UserInDeskList[MySelfInfo.StationId].IsShowTaskButton)
                            {
                                // A selected skill that has not been cast yet takes this shot and
                                // is fired at the target point; with no skill selected, a normal
                                // bullet goes out with the checked lock id.
                                if (SkillController.Api.SkillId > 0 && !SkillController.Api.IsCastSkill)
                                {
                                    SkillController.Api.SendFireSkill(angle, targetPos.x, targetPos.y);
                                }
                                else
                                {
                                    //Neu skill khong dc chon
                                    UserFire(angle, lockedFishId);
                                }
                            }
                        }
                    }
                }
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            
            // Logged on every pause change, in both directions.
            DebugX.LogError("OnApplicationPause:: " + pauseStatus);
            // Only on resume: every tracked bullet is destroyed and the bullet, effect and net
            // containers are emptied, while fish and paths stay.
            if (!pauseStatus)
            {
                foreach (var bullet in _bulletManager)
                {
                    if (bullet != null)
                    {
                        bullet.Destroy();
                    }
                }

                _bulletManager.Clear();

                Utils.ClearAllChild(BattleView.BulletContent);
                Utils.ClearAllChild(BattleView.EffectContent);
                Utils.ClearAllChild(BattleView.NetContent);
            }

        }

        #endregion

        /// <summary>
        /// Asks the cache for the bullet and net prefabs by name and fills pools of 20 of each when
        /// the asynchronous callbacks arrive; InstanceFire and OnHitFishEffectAction later draw
        /// from these pools.
        /// </summary>
        public void StartLoadResource()
        {
            //Bullet prefab
            BCCache.Api.GetBulletPrefabAsync("bul_1", delegate (GameObject prefab)
            {
                // The pool is filled inside the callback, that is, only after the prefab has
                // loaded.
                BCObjectPool.Api.InitBullet(prefab, 20);
            });

            //Net prefab
            BCCache.Api.GetNetPrefabAsync("web_1", delegate (GameObject prefab)
            {
                BCObjectPool.Api.InitNet(prefab, 20);
            });
        }

        #region CheckPointer

        /// <summary>
        /// True when the input is over an EventSystem UI object: the first touch's finger on touch
        /// devices with active touches, otherwise the mouse. Callers treat true as input that
        /// belongs to the UI.
        /// </summary>
        bool CheckPointer()
        {
            //Check Touch
            if (Input.touchSupported && Input.touchCount > 0)
            {
                return EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId);
            }
            else
            {
                //Check Mouse
                return EventSystem.current.IsPointerOverGameObject();
            }
        }

        #endregion

        #region LockFish

        /// <summary>
        /// Turns lock selection on or off; turning it off also drops the current lock, while
        /// turning it on keeps any existing LockFishId.
        /// </summary>
        public void CheckLockFish(bool isCheck)
        {
            IsCheckLockFish = isCheck;
            if (!isCheck)
            {
                LockFishId = 0;
            }
        }

        /// <summary>
        /// Returns false only when a fresh click, not over UI, was used for locking: it hit a fish
        /// collider (a new lock, auto-fire on, shot timer reset), hit something on the Fish layer
        /// that is not a tagged BCFish, or missed while a lock existed (lock dropped, back to
        /// selection). A miss with no lock returns true so the click can fire normally.
        /// </summary>
        bool LockFish(bool isPointer)
        {
            if (IsCheckLockFish || LockFishId > 0)
            {
                if (Input.GetMouseButtonDown(0) && !isPointer)//Lock fish input is valid
                {
                    Ray ray = BCViewHelper.Api.BattleCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    // Bit mask for the layer named Fish. Example: if that layer index were 8, the
                    // mask would be 1 << 8 = 256, so the raycast ignores every other layer.
                    int fishLayer = 1 << LayerMask.NameToLayer("Fish");
                    // The ray stops at M_WaterDeep; fish farther along the ray count as a miss.
                    if (Physics.Raycast(ray, out hit, BCConfig.Api.M_WaterDeep, fishLayer))
                    {
                        BCFish bcFish = hit.collider.gameObject.GetComponent<BCFish>();
                        if (hit.collider.gameObject.tag == "Fish" && bcFish != null)
                        {
                            LockFishId = bcFish.FishId;
                            IsCheckLockFish = false;
                            BattleView.LockFishState();
                            IsAutoFire = true;
                            _timeLastShot = Time.realtimeSinceStartup;
                            SkillController.Api.DisableSkillHint();
                        }
                        return false;
                    }
                    else
                    {
                        if (LockFishId > 0)
                        {
                            IsCheckLockFish = true;
                            LockFishId = 0;
                            RefreshLockFish();
                            return false;
                        }
                        return true;
                    }
                }
            }


            // Each frame an existing lock stays only if the fish is registered, not destroyed, has
            // a rect point on screen and lies within the gun's angle range; then the lock line is
            // drawn from the bullet muzzle to the fish and true is returned.
            if (LockFishId > 0)
            {
                if (FishManager.ContainsKey(LockFishId) && FishManager[LockFishId] != null && CheckOverlapFish(FishManager[LockFishId].GetRect()))
                {
                    BCFish fish = FishManager[LockFishId];
                    Vector3 targetPos = fish.transform.position;
                    Vector3 position = BattleView.GetGunPosition(MySelfInfo.StationId);
                    Vector3 direction = (targetPos - position).normalized;
                    float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                    Vector3 bulletPos = BattleView.GetBulletPosition(MySelfInfo.StationId);

                    
                    if (CheckMaxRangeGun(angle, MySelfInfo.StationId))
                    {
                        BattleView.UpdateLockFish(new Vector2(bulletPos.x, bulletPos.y), new Vector2(targetPos.x, targetPos.y), angle);
                        return true;
                    }
                }

                // A lock that fails the checks is dropped and selection mode resumes; LockFishId
                // is cleared here because CheckLockFish(true) keeps the old value.
                IsCheckLockFish = true;
                LockFishId = 0;
                CheckLockFish(IsCheckLockFish);
                BattleView.UpdateUnLockFish();
                BattleView.LockFishState();
            }

            return true;
        }

        #endregion

        #region FISH UTILITY

        /// <summary>
        /// True if any point of fishRect lies strictly inside a rectangle centred on the origin
        /// with GetMainSize's width and height. Example: main size 1280×720 gives x in (-640, 640)
        /// and y in (-360, 360), and one corner at (600, 0) is enough. An empty list returns false.
        /// </summary>
        public bool CheckOverlapFish(List<Vector2> fishRect)
        {
            Vector2 mainSize = BCViewHelper.Api.GetMainSize();
            foreach (Vector2 point in fishRect)
            {
                if (point.x > -mainSize.x / 2f && point.x < mainSize.x / 2f && point.y > -mainSize.y / 2f && point.y < mainSize.y / 2f)
                {
                    //Check overlap fish out of screen
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the server timestamp from the payload and asks BCModel for the latency; every
        /// caller casts the result to int, so 2.7 becomes 2.
        /// </summary>
        private float GetLatencySpawnFish(Dictionary<string, object> dataResponse)
        {
            var dataServerTime = Utils.Get<long>(dataResponse, "time_server");
            return BCModel.Api.GetLatency(dataServerTime);
        }

        #endregion

        #region SERVER RESPONSE

        #region ON SERVER RESPONSE

        //Battle
        public void OnServerResponse(string cmd, Dictionary<string, object> dataResponse,
            System.Action<Dictionary<string, object>> onComplete)
        {
            // Unknown commands fall through and are ignored. Several cases start coroutines, so
            // their work continues after this method returns.
            switch (cmd)
            {
                // Battle data and the view are set up, then the secret keys from this reply are
                // applied before QUICK_PLAY is sent.
                case "GET_USER_INFO":
                    BCConfig.Api.GameBattleData.SetUpBattleData();
                    BattleView.InitBattle();
                    BCBattleService.Api.ChangeSecretKeys(dataResponse);
                    BCBattleService.Api.SendRequest("QUICK_PLAY");
                    break;
                // The board is reset before LoginBattle places the seats; the reply to the ready
                // broadcast is only logged.
                case "LOGIN_BATTLE":
                    BattleView.ResetBattleBoard();
                    LoginBattle(dataResponse);
                    BCBattleService.Api.SendBroadcastReady((data) => { DebugX.Log("Ready Broadcast: " + Utils.DeepTrace(data)); });
                    break;
                // Seats are placed first, then the room quest and the world boss countdown; after
                // the preload and the skill timers, OnInitCompleted runs and the loading screen is
                // hidden last.
                case "ROOM_INFO":
                    RoomInfo(dataResponse);

                    Dictionary<string, object> questData = Utils.Get<Dictionary<string, object>>(dataResponse, "quest_data");
                    RoomQuestInit(questData);

                    float nextBossTime = Utils.Get<float>(dataResponse, "nTSP");
                    int nextBossKind = Utils.Get<int>(dataResponse, "NextBossKind");
                    // A NextBossKind of 0 or less leaves the world boss countdown unset; otherwise
                    // the kind's multiple range is taken from FishWiki.
                    if (nextBossKind > 0)
                    {
                        FishWikiData chooseBossData = BCCache.Api.DataConfig.FishWiki[nextBossKind];
                        BattleView.WorldBoss.WorldBossInit(nextBossTime, nextBossKind, chooseBossData.MultipleMin, chooseBossData.MultipleMax);
                    }

                    BattleView.OnPreloadComplete();

                    // All three skill timers are set to 0 and passed in the order slow, ice,
                    // speed, so ResetEffectSkills always receives [0, 0, 0] here.
                    List<float> skillEffectTimeLeft = new List<float>();
                    SkillController.Api.IceSkillEffectTimeLeft = 0;
                    SkillController.Api.SlowSkillEffectTimeLeft = 0;
                    SkillController.Api.SpeedSkillEffectTimeLeft = 0;
                    skillEffectTimeLeft.Add(SkillController.Api.SlowSkillEffectTimeLeft);
                    skillEffectTimeLeft.Add(SkillController.Api.IceSkillEffectTimeLeft);
                    skillEffectTimeLeft.Add(SkillController.Api.SpeedSkillEffectTimeLeft);
                    BattleView.ResetEffectSkills(skillEffectTimeLeft);

                    if (OnInitCompleted != null)
                    {
                        OnInitCompleted();
                    }
                    BCViewHelper.Api.HideLoading();
                    break;
                case "USER_JOIN":
                    UserJoinResponse(dataResponse);
                    break;
                case "USER_LEFT":
                    UserLeftResponse(dataResponse);
                    break;
                case "SPAWN_FISH":
                    SpawnFishResponse(dataResponse);
                    break;
                case "SPAWN_PARADE_FISH":
                    StartCoroutine(SpawnParadeRealTimeResponse(dataResponse));
                    break;
                // The count goes up before the coroutine starts, so the decrement in
                // RemovePathFish always has a matching increment.
                case "SPAWN_BOSS":
                    _bossCount++;
                    StartCoroutine(SpawnBossFishResponse(dataResponse));
                    break;
                case "CLEAR_FISH":
                    StartCoroutine(ClearFishResponse());
                    break;
                case "USER_CATCH_FISH":
                    CatchFishResponse(dataResponse);
                    break;
                case "C_BD":
                    BossDieResponse(dataResponse);
                    break;
                case "USER_FIRE":
                    UserFireResponse(dataResponse);
                    break;
                case "USER_FIRE_SKILL":
                    SkillController.Api.FireSkillResponse(dataResponse);
                    break;
                case "USE_SKILL_CATCH_FISH":
                    SkillCatchFishResponse(dataResponse);
                    break;
                case "UPDATE_USER_RESOURCE":
                    UpdateUserResourceResponse(dataResponse);
                    break;
                case "ROOM_QUEST":
                    RoomQuestUpdate(dataResponse);
                    break;
                case "BATTLE_USER_QUEST":
                    UserQuestInit(dataResponse);
                    break;
                case "LUCKY_MATCH_SPIN":
                    LuckyQuestSpin(dataResponse);
                    break;
                // Handled only for the local station. The highest Level among the rewards is kept
                // if it beats the current one, and every suite_common_id is collected in order.
                // Example: level 4 with rewards at levels 5 and 6 gives level 6 and a list of two
                // ids.
                case "LEVEL_UP_REWARD":
                {
                    int stationID = Utils.Get<int>(dataResponse, "StationID");
                    int realStationID = GetStationView(stationID);
                    if (MySelfInfo.StationId == realStationID)
                    {
                        List<int> suiteCommonIds = new List<int>();
                        List<object> rewardList = Utils.Get<List<object>>(dataResponse, "reward");
                        foreach (Dictionary<string, object> data in rewardList)
                        {
                            int lvl = Utils.Get<int>(data, "Level");
                            if (lvl > MySelfInfo.Level)
                            {
                                MySelfInfo.Level = lvl;
                            }
                            suiteCommonIds.Add(Utils.Get<int>(data, "suite_common_id"));
                        }
                        BattleView.UserLevelUpAddItem(suiteCommonIds);
                    }
                }
                break;
                case "USER_CHAT":
                    ShowChatBox(dataResponse);
                    break;
                case "SEND_GIFT_EFFECT":
                    SendGiftEffect(dataResponse);
                    break;
                case "ACTIVE_ENERGY_SKILL":
                break;
                case "USER_CATCH_SPECIAL_FISH":
                    CatchSpecialFishResponse(dataResponse);
                    break;
                // With ec 0 the server count is released, the battle is hidden, Api is cleared,
                // and the stored quit callback runs last; any other ec shows the localized es
                // text.
                case "USER_QUIT_BATTLE":
                {
                    int ec = Utils.Get<int>(dataResponse, "ec");
                    string es = Utils.Get<string>(dataResponse, "es");
                    if (ec == 0)
                    {
                        BCGameService.Api.ExtendServerLeft(1);
                        BCViewHelper.Api.BattleCanvasGo.SetActive(false);
                        BCViewHelper.Api.ShowBattle(false, null, "Central");
                        Api = null;
                        if (OnQuitComplete != null)
                        {
                            OnQuitComplete();
                        }
                    }
                    else
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(es));
                    }
                }
                break;
                // The gem is updated only when ec is 0 and a gem value is present; every other
                // case, including ec 0 without gem, shows the localized es text.
                case "UPDATE_OTHER_USER_RESOURCE":
                {
                    int ec = Utils.Get<int>(dataResponse, "ec");
                    if (ec == 0 && dataResponse.ContainsKey("gem") )
                    {
                        int uid = Utils.Get<int>(dataResponse, "UserID");
                        long gem = Utils.Get<long>(dataResponse,"gem");
                        // The seat is found by user id, so no station remapping is needed here.
                        BCUserInDesk user = BattleView.UserInDeskList.Find(x => x.UserInfo.UserId == uid);
                        if (user != null)
                        {
                            user.UpdateGem(gem);
                        }
                    }
                    else
                    {
                        string es = Utils.Get<string>(dataResponse, "es");
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(es));
                    }
                }
                break;
                case "CHANGE_WING":
                    ChangeWingResponse(dataResponse);
                    break;
                case "BOSS_REWARD":
                    BossRewardResponse(dataResponse);
                    break;
                case "JACKPOT_BOSS_REWARD":
                    JackPotResponse(dataResponse);
                    break;
                case "JACKPOT_PRICE_UPDATE":
                    UpdateJackpotPrice(dataResponse);
                    break;
                case "BROADCAST_MSG":

                    // Shown only when ec is 0 and the BCConfig flag tested alongside it is false;
                    // the localized desc, filled with param, goes out with Interval 0, Priority 1
                    // and an empty link.
                    int ecMessage = Utils.Get<int>(dataResponse, "ec");
                    if (ecMessage == 0 && !BCConfig.Api.IsReview)
                    {
                        List<object> param = Utils.Get<List<object>>(dataResponse, "param");
                        string desc = Utils.Get<string>(dataResponse, "desc");
                        string messageShow = LanguageManager.api.GetKey(desc, param);

                        DebugX.Log(Utils.DeepTrace(dataResponse));
                        Dictionary<string, object> dict = new Dictionary<string, object>();
                        dict.Add("Interval", 0);
                        dict.Add("Priority", 1);
                        dict.Add("Msg", messageShow);
                        dict.Add("UrlLink", string.Empty);
                        BCViewHelper.Api.ShowBroadcast(new BroadcastInfo().Parse(dict));
                        
                        
                    }
                    break;
                
                // Only KickUser is acted on. Both buttons of the confirm box do the same thing:
                // quit the battle first when in a battle state, then log out.
                case "BATTLE_NOTIFY":
                {
                    int ec = Utils.Get<int>(dataResponse, "ec");
                    if (ec == 0)
                    {
                        int id = Utils.Get<int>(dataResponse, "type");
                        var type = (EnumBattleNotify) id;
                        string message = Utils.Get<string>(dataResponse, "message");
                        switch (type)
                        {
                            case EnumBattleNotify.KickUser:
                            {
                                BCViewHelper.Api.ShowConfirmBox(LanguageManager.api.GetKey(message), () =>
                                {
                                    if (BCConfig.Api.AllBattleGameState())
                                    {
                                        BCConfig.Api.GameBattleData.QuitBattle((() =>
                                        {
                                            BCGameController.Api.Logout();
                                        }));
                                    }
                                    else
                                    {
                                        BCGameController.Api.Logout();
                                    }
                                }, () =>
                                {
                                    if (BCConfig.Api.AllBattleGameState())
                                    {
                                        BCConfig.Api.GameBattleData.QuitBattle((() =>
                                        {
                                            BCGameController.Api.Logout();
                                        }));
                                    }
                                    else
                                    {
                                        BCGameController.Api.Logout();
                                    }
                                });
                            }
                                break;
                        }
                    }
                }
                break;
                // Marks the local seat's quest notification as shown.
                case "NOTIFY_USER_FINISH_QUEST":
                    BattleView.UserInDeskList[MySelfInfo.StationId].ShowNotify(true);
                    break;
                case "ITEM_EXP_VALUE_NOTIFY":
                {
                    ItemExpValueNotify(dataResponse);
                }
                break;
            }
        }

        #endregion

        #region WEBSERVICE

        /// <summary>
        /// Applies the same state changes as OnDisable and hides the battle, then clears Api;
        /// socket cleanup is left to ClearAll when the component is disabled.
        /// </summary>
        public void BattleDisconnect()
        {
            if (BCConfig.Api.GameState == GAME_STATE.BATTLE)
            {
                BCGameService.Api.ExtendServerLeft(1);
            }

            if ( BCConfig.Api.LobbyState == GAME_STATE.BATTLE && !BCConfig.Api.DemoGameState() )
            {
                BCConfig.Api.LobbyState = GAME_STATE.LOBBY;
            }
            BCConfig.Api.GameState = GAME_STATE.LOBBY;
            BCViewHelper.Api.ShowBattle(false, null, "Central");
            Api = null;
        }

        /// <summary>
        /// The request goes out first and the callback is stored after it; a later call replaces a
        /// callback still waiting, and the callback runs only on an ec 0 reply.
        /// </summary>
        public void QuitBattle(System.Action onComplete = null)
        {
            BCBattleService.Api.SendRequest("USER_QUIT_BATTLE");
            OnQuitComplete = onComplete;
        }

        #endregion

        #endregion

        #region OTHERS

        /// <summary>
        /// Web replies are only logged.
        /// </summary>
        void OnWebResponse(string cmd, Dictionary<string, object> data)
        {
            DebugX.Log("OnWebResponse:" + cmd);
        }


        /// <summary>
        /// Loading is hidden first, then the server's message is localized and shown.
        /// </summary>
        private void OnWebserviceError(string cmd, Dictionary<string, object> data)
        {
            
            BCViewHelper.Api.HideLoading();
            string message = Utils.Get<string>(data, "message");
            message = LanguageManager.api.GetKey(message);
            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
        }

        /// <summary>
        /// The reason, upper-cased, is appended to a key; for example "timeout" gives
        /// ID_GUI_CONNECTION_TIMEOUT. A null reason throws before BattleDisconnect runs.
        /// </summary>
        internal void OnServerDisconnect(string type, string reason)
        {
            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CONNECTION_"+reason.ToUpper()));
            BattleDisconnect();
        }

        /// <summary>
        /// Reads and writes the level stored on MySelfInfo, so it needs LOGIN_BATTLE to have been
        /// handled.
        /// </summary>
        public int MyselfLevel
        {
            set => MySelfInfo.Level = value;
            get => MySelfInfo.Level;
        }

        public long MyselfGem()
        {
            return MySelfInfo.Gem;
        }

        /// <summary>
        /// Opens the full user info popup on its user-info feature once the popup object exists.
        /// </summary>
        public void ShowUserInfo()
        {
            BCViewHelper.Api.Popup.Show("UserInfoFullView", (go) => {
                BCUserInfoFullView userInfoView = go.GetComponent<BCUserInfoFullView>();
                if (userInfoView != null) userInfoView.OpenFeature(EnumFeature.UserInfo);
            });
        }
        
        /// <summary>
        /// The other player's data is fetched first, then the popup is filled with it; stationID
        /// indexes UserInDeskList directly, so it must already be a view station.
        /// </summary>
        public void ShowOtherUserInfo(int stationID, int userID)
        {
            BCGameService.Api.GetOtherUserInfo((dataResponse) =>
            {
                BCViewHelper.Api.Popup.Show("OtherUserInfo", (go) =>
                {
                    _otherUserInfoViewGo = go.GetComponent<OtherUserInfoView>();
                    _otherUserInfoViewGo.InitUserInfo(userID, BattleView.UserInDeskList[stationID].UserInfo, dataResponse);
                });
            }, userID);
        }

        /// <summary>
        /// Returns the mapped station or the input unchanged. Example: with the local player at
        /// station 3, 0→2 and 2→0; with an empty map, 1→1. Because the map is its own inverse, the
        /// same call also turns a view station back into a server station.
        /// </summary>
        public int GetStationView(int stationReal)
        {
            if (_stationViewManager.ContainsKey(stationReal))
            {
                return _stationViewManager[stationReal];
            }
            else
            {
                return stationReal;
            }
        }

        /// <summary>
        /// Multiplying an angle by the result mirrors it about the x axis when a mapping exists:
        /// 30° becomes -30°, and 1 leaves angles unchanged.
        /// </summary>
        public float GetAngleView(int stationView)
        {
            if (_stationAngleViewManager.ContainsKey(stationView))
            {
                return -1f;
            }
            return 1f;
        }

        /// <summary>
        /// True exactly when the station map was filled, that is, when the local player sits at
        /// station 2 or 3.
        /// </summary>
        private bool HasFlipView()
        {
            return (_stationViewManager.Count > 0) ? true : false;
        }
        //DATA START
        #region MYNEW DATA

        public void LoginBattle()
        {
            // The loading screen stays up until ROOM_INFO hides it or a web service error does;
            // Init receives the command, disconnect, web reply and web error handlers.
            BCViewHelper.Api.ShowLoading();
            BCBattleService.Api.Init(OnServerResponse, OnServerDisconnect, OnWebResponse, OnWebserviceError);
        }

        /// <summary>
        /// LoginBattle(Dictionary) handles the LOGIN_BATTLE reply after the board reset.
        /// </summary>
        public void LoginBattle(Dictionary<string, object> dataResponse)
        {
            // Desk info and the player's own info are parsed from the same payload.
            UserInDeskInfo userInDeskInfo = new UserInDeskInfo().Parse(dataResponse);
            MySelfInfo = new UserInfo().Parse(dataResponse);

            // Dictionary.Add throws on a repeated key, so the maps rely on LOGIN_BATTLE being
            // handled once per enable; OnEnable supplies empty dictionaries.
            if (MySelfInfo.StationId == 2 || MySelfInfo.StationId == 3)
            {
                _stationViewManager.Add(0, 2);
                _stationViewManager.Add(1, 3);

                _stationViewManager.Add(2, 0);
                _stationViewManager.Add(3, 1);
                _stationAngleViewManager.Add(2, -1f);
                _stationAngleViewManager.Add(3, -1f);
                _stationAngleViewManager.Add(0, 1f);
                _stationAngleViewManager.Add(1, 1f);
            }

            // The seat view gets its view station before MySelf places it.
            int stationViewId = GetStationView(userInDeskInfo.StationId);
            userInDeskInfo.StationId = stationViewId;
            BattleView.MySelf(userInDeskInfo);

            // From here on MySelfInfo.StationId holds a view station, and every handler compares
            // remapped server stations with it. Example: a server station of 3 becomes view
            // station 1.
            int realStationId = GetStationView(MySelfInfo.StationId);
            MySelfInfo.StationId = realStationId;

            SkillController.Api.UpdateUserSkillEnergy(MySelfInfo.UserSkillPercent);
            BattleView.SetActiveEnergySkill(MySelfInfo.StationId);

            _isUserLeft = false;
            // The shot timer starts now, so the first shot waits a full bullet delay.
            _timeLastShot = Time.realtimeSinceStartup;
            _isShowIdleTimeoutWarning = false;

            BattleView.SkillGroupsView.SetAllItemCardQuantities();
            // The gun skill count comes from the quantity field of the login payload.
            BattleView.SetSkillQuantity(EnumIngameSkillType.GUN_SKILL, SkillController.GunSkillSlot, Utils.Get<int>(dataResponse, "quantity"), 0);
        }

        /// <summary>
        /// Only shop ids 101 to 104 update an item card, with the shop id used both as slot and as
        /// shop id; any other id is ignored.
        /// </summary>
        public void SetEffectItemCardQuantity(int shopId, int quantity)
        {

            switch (shopId)
            {
                case 101:
                    BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 101, quantity, shopId);
                    break;
                case 102:
                    BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 102, quantity, shopId);
                    break;
                case 103:
                    BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 103, quantity, shopId);
                    break;
                case 104:
                    BattleView.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 104, quantity, shopId);
                    break;
            }
        }
        /// <summary>
        /// Shows the given value as the challenge battle point.
        /// </summary>
        public void ChangeBattlePoint(long battlePoint)
        {
            BattleView.ChangeChallengeBattlePoint(battlePoint);
        }
        /// <summary>
        /// Passes the text straight to the view's tournament class label.
        /// </summary>
        public void ChangeTournamentClassText(string str)
        {
            BattleView.ChangeTournamentClassText(str);
        }
        /// <summary>
        /// The joining seat is remapped to its view station before being shown; the player total is
        /// updated only when present.
        /// </summary>
        public void UserJoinResponse(Dictionary<string, object> dataResponse)
        {
            UserInDeskInfo userInDeskInfo = new UserInDeskInfo().Parse(dataResponse);
            int stationViewId = GetStationView(userInDeskInfo.StationId);
            userInDeskInfo.StationId = stationViewId;
            if (dataResponse.ContainsKey("total_player"))
            {

                int totalPlayer = Utils.Get<int>(dataResponse, "total_player");
                BattleView.ChangeChallengeTotalPlayer(totalPlayer);
            }
            BattleView.UserCome(userInDeskInfo);
        }

        /// <summary>
        /// Any seat is removed from the view; when it is the local station, the battle disconnects.
        /// </summary>
        public void UserLeftResponse(Dictionary<string, object> dataResponse)
        {
            int stationID = Utils.Get<int>(dataResponse, "StationID");
            int realStationID = GetStationView(stationID);

            if (dataResponse.ContainsKey("total_player"))
            {

                int totalPlayer = Utils.Get<int>(dataResponse, "total_player");
                BattleView.ChangeChallengeTotalPlayer(totalPlayer);
            }

            BattleView.UserLeft(realStationID);
            if (realStationID == MySelfInfo.StationId)
            {
                _isUserLeft = true;
                BattleDisconnect();
            }
        }

        /// <summary>
        /// Every field is optional. Gold and gem change the label only when the value differs;
        /// battle_point and pk_point both go to the same display, so when both arrive pk_point,
        /// applied last, is shown.
        /// </summary>
        public void UpdateUserResourceResponse(Dictionary<string, object> dataResponse)
        {
            if (dataResponse.ContainsKey("Gold"))
            {
                long totalGold = Utils.Get<long>(dataResponse, "Gold");
                if (totalGold != MySelfInfo.Gold)
                {
                    MySelfInfo.Gold = totalGold;
                    BattleView.UserInDeskList[MySelfInfo.StationId].GoldText.text = Utils.ToMoneyFormat(totalGold);
                }
            }

            if (dataResponse.ContainsKey("battle_point"))
            {
                long battlePoint = Utils.Get<long>(dataResponse, "battle_point");
                BattleView.ChangeChallengeBattlePoint(battlePoint);
            }
            
            if (dataResponse.ContainsKey("pk_point"))
            {
                long customPoint = Utils.Get<long>(dataResponse,"pk_point");
                BattleView.ChangeChallengeBattlePoint(customPoint);
            }
            
            if (dataResponse.ContainsKey("gem"))
            {
                long totalGem = Utils.Get<long>(dataResponse, "gem");
                if (totalGem != MySelfInfo.Gem)
                {
                    MySelfInfo.Gem = totalGem;
                    BattleView.UserInDeskList[MySelfInfo.StationId].GemText.text = Utils.ToMoneyFormat(totalGem);
                }
            }
        }

        /// <summary>
        /// Each existing seat is remapped to its view station and placed through UserCome.
        /// </summary>
        public void RoomInfo(Dictionary<string, object> dataResponse)
        {
            List<object> userInDeskInfoList = Utils.Get<List<object>>(dataResponse, "UserInfoInDesk");
            int listCount = userInDeskInfoList.Count;
            if (listCount > 0)
            {
                foreach (Dictionary<string, object> data in userInDeskInfoList)
                {
                    UserInDeskInfo info = new UserInDeskInfo().Parse(data);
                    int stationViewId = GetStationView(info.StationId);
                    info.StationId = stationViewId;
                    BattleView.UserCome(info);
                }
            }
        }

        /// <summary>
        /// Each field is optional, but the preload completion and OnInitCompleted always run;
        /// unlike ROOM_INFO, the loading screen is not hidden here.
        /// </summary>
        public void ChallengeRoomInfo(Dictionary<string, object> dataResponse)
        {
            if (dataResponse.ContainsKey("UserInfoInDesk"))
            {
                List<object> userInDeskInfoList = Utils.Get<List<object>>(dataResponse, "UserInfoInDesk");
                int listCount = userInDeskInfoList.Count;
                if (listCount > 0)
                {
                    foreach (Dictionary<string, object> data in userInDeskInfoList)
                    {
                        UserInDeskInfo info = new UserInDeskInfo().Parse(data);
                        int stationViewId = GetStationView(info.StationId);
                        info.StationId = stationViewId;
                        BattleView.UserCome(info);
                    }
                }
            }
            if (dataResponse.ContainsKey("total_player"))
            {

                int totalPlayer = Utils.Get<int>(dataResponse, "total_player");
                BattleView.ChangeChallengeTotalPlayer(totalPlayer);
            }

            if (dataResponse.ContainsKey("rank"))
            {

                int rank = Utils.Get<int>(dataResponse, "rank");
                BattleView.ChangeChallengeRank(rank);
            }

            if (dataResponse.ContainsKey("timeLeft"))
            {

                long timeLeft = Utils.Get<long>(dataResponse, "timeLeft");
                BattleView.InitChallengeTimeLeft(timeLeft);
            }

            BattleView.OnPreloadComplete();

            if (OnInitCompleted != null)
            {
                OnInitCompleted.Invoke();
            }
        }

        private void ClearAll()
        {
            // The socket is closed first so no more commands arrive while objects are destroyed.
            BCBattleClient.Api.Disconnect();
            // Bullets, paths and fish are destroyed while the registries still hold them; the
            // registries are emptied afterwards.
            foreach (BCBullet bullet in _bulletManager)
            {
                if (bullet != null )
                {
                    bullet.Destroy();
                }
            }

            foreach (BCFishPath path in _pathManager)
            {
                if (path != null)
                {
                    path.Destroy();
                }
            }

            foreach (BCFish fish in FishManager.Values)
            {
                if (fish != null)
                {
                    fish.Destroy();
                }
            }

            // The five content containers are emptied as well, which also removes effect, net and
            // top-priority objects that are not tracked in any registry.
            Utils.ClearAllChild(BattleView.BulletContent);
            Utils.ClearAllChild(BattleView.EffectContent);
            Utils.ClearAllChild(BattleView.NetContent);
            Utils.ClearAllChild(BattleView.FishContent);
            Utils.ClearAllChild(BattleView.TopPriorityContent);

            // Lock visuals, the boss count, the selected skill and the lock id return to their
            // starting values.
            BattleView.LockFishState(false,false);
            BattleView.UpdateUnLockFish();
            _bulletManager.Clear();
            FishManager.Clear();
            _pathManager.Clear();
            _bossCount = 0;
            SkillController.Api.SkillId = 0;
            LockFishId = 0;
        }
        #endregion
        //DATA END

        //QUEST START
        #region QUEST
        public void RoomQuestInit(Dictionary<string, object> questData)
        {
            // Reads the room quest's id, target, progress and boss id, and hands them to the room
            // quest view.
            int questId = Utils.Get<int>(questData, "ID");
            int questTargetId = Utils.Get<int>(questData, "quest_target");
            int cur_quantity = Utils.Get<int>(questData, "current_quantity");
            int max_quantity = Utils.Get<int>(questData, "quest_quantity");
            int bossId = Utils.Get<int>(questData, "BossID");
            BattleView.RoomQuest.RoomQuestInit(questId, questTargetId, cur_quantity, max_quantity, bossId);
        }

        public void RoomQuestUpdate(Dictionary<string, object> questData)
        {
            // The same fields as RoomQuestInit, except that reward replaces BossID.
            int questId = Utils.Get<int>(questData, "ID");
            int questTargetId = Utils.Get<int>(questData, "quest_target");
            int cur_quantity = Utils.Get<int>(questData, "current_quantity");
            int max_quantity = Utils.Get<int>(questData, "quest_quantity");
            int reward = Utils.Get<int>(questData, "reward");
            BattleView.RoomQuest.RoomQuestUpdate(questId, questTargetId, cur_quantity, max_quantity, reward);
        }

        public void UserQuestInit(Dictionary<string, object> userQuestData)
        {
            // The user quest view parses the raw payload itself.
            BattleView.UserQuest.UserQuestInit(userQuestData);
        }

        public void LuckyQuestSpin(Dictionary<string, object> rewardData)
        {
            // Lucky spin results are dropped when no user quest is loaded.
            if (BattleView.UserQuest.UserQuest != null)
            {
                BattleView.UserQuest.UserQuest.CardButtonClickResponse(rewardData);
            }
        }
        #endregion
        //QUEST END

        //SPAWN FISH START
        #region SPAWN FISH
        public void SpawnFishResponse(Dictionary<string, object> dataResponse)
        {
            // Latency is computed once for the whole batch, and each fish gets its own coroutine
            // delayed by its index times separation. Example: separation 0.5 and three fish spawn
            // at 0, 0.5 and 1.0 s. A FishID of 0 is only logged, and that fish is still spawned.
            List<object> listFish = Utils.Get<List<object>>(dataResponse, "ListFish");
            int latency = (int)GetLatencySpawnFish(dataResponse);
            float offsetTime = Utils.Get<float>(dataResponse, "separation");
            float spawnTime = 0;
            foreach (Dictionary<string, object> data in listFish)
            {
                int fishId = Utils.Get<int>(data, "FishID");
                if (fishId == 0)
                {
                    DebugX.LogError("Error SpawnFish Response: \n" + Utils.DeepTrace(dataResponse));
                }

                StartCoroutine(SpawnFishSeparation(spawnTime, data, latency));
                spawnTime += offsetTime;
            }
        }

        /// <summary>
        /// Parsing happens after the wait; BirthTime is replaced by the latency, not added to it.
        /// </summary>
        private IEnumerator SpawnFishSeparation(float separationTime, Dictionary<string, object> fishObject, int latency)
        {
            yield return new WaitForSeconds(separationTime);
            FishInfo fishInfo = new FishInfo().Parse(fishObject);
            fishInfo.BirthTime = latency;

            InstanceFish(fishInfo);
        }

        /// <summary>
        /// Spawn Parade Fish
        /// </summary>
        public IEnumerator SpawnParadeRealTimeResponse(Dictionary<string, object> dataResponse)
        {
            // The latency is added to the server's BirthTime. Below 3, the CaTranFX effect plays
            // and is destroyed after 3 s; in every case the path appears only after a 3 s wait.
            ParadeFishRealTimeInfo spawnParadeRealTimeInfo = new ParadeFishRealTimeInfo().Parse(dataResponse);
            spawnParadeRealTimeInfo.BirthTime += (int)GetLatencySpawnFish(dataResponse);

            if (spawnParadeRealTimeInfo.BirthTime < 3)
            {
                BCObjectPool.Api.GetEffectAsync("CaTranFX", delegate (GameObject effect) {
                    effect.transform.SetParent(BattleView.EffectContent.transform);
                    effect.SetActive(true);
                    Destroy(effect, 3f);
                });
            }

            yield return new WaitForSeconds(3f);
            
            bool hasFlipView = HasFlipView();
            string pathKind = "" + spawnParadeRealTimeInfo.PathKind;
            FishPathChild pathChild = BCConfig.Api.M_FishPathData.GetFishPathFromKind(pathKind);
            Vector3 pos = BCConfig.Api.M_FishPathData.GetPathStartPos(pathKind);
            // Direction depends on which side the path starts and whether it is marked left.
            // Example: start x -700 with IsLeft true gives -1, so the path turns 180° around y;
            // start x 700 with IsLeft true gives 1.
            int pathDirection = (pos.x < 0f) ? ((pathChild.IsLeft) ? -1 : 1) : ((pathChild.IsLeft) ? 1 : -1);
            // With a flipped view y becomes 800 - y (300 becomes 500), and the path also turns
            // 180° around x.
            pos.y = (!hasFlipView) ? pos.y : 800f - pos.y;
            Vector3 scale = BCConfig.Api.M_FishPathData.GetPathScale(pathKind);
            Vector3 angle = Vector3.zero;
            angle.y = (pathDirection == -1) ? 180 : 0;
            angle.x = (!hasFlipView) ? 0 : 180;

            BCObjectPool.Api.GetPathAsync (pathKind, delegate (GameObject pathGo) {
				
                // The battle may have been torn down before the pooled path arrives; the path
                // object is then destroyed.
                if(BattleView.FishContent == null)
                {
                    Destroy(pathGo);
                    return;
                }

                pathGo.transform.SetParent(BattleView.FishContent, false);
                pathGo.transform.localScale = scale;
                pathGo.transform.localPosition = pos;
                pathGo.transform.localRotation = Quaternion.Euler (angle);
                pathGo.SetActive (true);

                //Config
                BCFishPath bcFishPath = pathGo.GetComponent<BCFishPath>();
                bcFishPath.InitParadeFish (pathKind, spawnParadeRealTimeInfo, pathChild, hasFlipView, BattleView.IsFlipFish);
			});
        }

        private IEnumerator SpawnBossFishResponse(Dictionary<string, object> dataResponse)
        {
            // The latency is added to the server's BirthTime.
            BossFishInfo bossFishInfo = new BossFishInfo().Parse(dataResponse);
            bossFishInfo.BirthTime += (int)GetLatencySpawnFish(dataResponse);
            
            // A fresh boss (BirthTime at most 2) waits 2 s and plays the appear effect; an older
            // one skips both, and 2 s is taken off its BirthTime instead. Example: 1 waits and
            // shows the effect, while 5 becomes 3 and spawns at once.
            if (bossFishInfo.BirthTime <= 2)
            {
                yield return new WaitForSeconds(2f);
                InstanceBossAppearFx(bossFishInfo.FishKind);
            }
            else
            {
                bossFishInfo.BirthTime -= 2;
            }

            // The boss payload also carries the next world boss, handled as in ROOM_INFO.
            float nextBossTime = Utils.Get<float>(dataResponse, "nTSP");
            int nextBossKind = Utils.Get<int>(dataResponse, "NextBossKind");
            int remainTime = Utils.Get<int>(dataResponse, "remaining_time");
            if (nextBossKind > 0)
            {
                FishWikiData chooseBossData = BCCache.Api.DataConfig.FishWiki[nextBossKind];
                BattleView.WorldBoss.WorldBossInit(nextBossTime, nextBossKind, chooseBossData.MultipleMin, chooseBossData.MultipleMax);
            }

            // For FishKind 105, a jackpot countdown is shown when remaining_time is positive.
            if (bossFishInfo.FishKind == 105)
            {
                if (remainTime > 0)
                {
                    BattleView.ShowJackpot(remainTime);
                }
            }

            // Placement matches the parade path: y mirrored as 800 - y and an x rotation of 180 on
            // a flipped view, with no y rotation.
            bool hasFlipView = HasFlipView();
            string pathKind = "" + bossFishInfo.PathKind;
            FishPathChild pathChild = BCConfig.Api.M_FishPathData.GetFishPathFromKind(pathKind);
            Vector3 pos = BCConfig.Api.M_FishPathData.GetPathStartPos(pathKind);
            Vector3 scale = BCConfig.Api.M_FishPathData.GetPathScale(pathKind);
            pos.y = (!hasFlipView) ? pos.y : 800f - pos.y;
            
            Vector3 angle = Vector3.zero;
            angle.x = (!hasFlipView) ? 0 : 180;
            
            BCObjectPool.Api.GetPathAsync (pathKind, delegate (GameObject pathGo) {
                
                // The path object is destroyed when the fish container no longer exists.
                if(BattleView.FishContent == null)
                {
                    Destroy(pathGo);
                    return;
                }

                pathGo.transform.SetParent(BattleView.FishContent, false);
                pathGo.transform.localScale = scale;
                pathGo.transform.localPosition = pos;
                pathGo.transform.localRotation = Quaternion.Euler (angle);
                pathGo.SetActive (true);

                //Config
                BCFishPath bcFishPath = pathGo.GetComponent<BCFishPath>();
                bcFishPath.InitBossFish(pathKind, bossFishInfo, pathChild, hasFlipView, BattleView.IsFlipFish);
			});
        }

        private void InstanceFish(FishInfo fishInfo, int fishDemoId = 0)
        {
            // fishInfo.Pos is changed in place, so the flipped y is the one stored on the info
            // passed to InitFish.
            bool hasFlipView = HasFlipView();
            string pathKind = "" + fishInfo.PathKind;
            FishPathChild pathChild = BCConfig.Api.M_FishPathData.GetFishPathFromKind(pathKind);
            Vector3 scale = Vector3.one * BCConfig.Api.M_ScalePath;
            float posY = fishInfo.Pos.y;
            fishInfo.Pos.y = (!hasFlipView) ? posY : 800f - posY;


            // Here the side test uses x < 640. Example: x 100 with IsLeft false gives 1 and no y
            // rotation; x 900 with IsLeft false gives -1 and a 180° y rotation.
            int pathDirection = (fishInfo.Pos.x < 640f)
                ? ((pathChild.IsLeft) ? -1 : 1)
                : ((pathChild.IsLeft) ? 1 : -1);

            // leftSign depends only on IsLeft and goes to InitFish apart from the rotation.
            int leftSign = (pathChild.IsLeft) ? -1 : 1;
            Vector3 angle = Vector3.zero;
            angle.x = (!hasFlipView) ? 0 : 180;
            angle.y = (pathDirection == -1) ? 180 : 0;

            //chi de gen demo
            if (fishDemoId > 0 && fishInfo.FishId == 0 )
            {
                // A demo id takes effect only when the info came with FishId 0.
                fishInfo.FishId = fishDemoId;
            }
            
            BCObjectPool.Api.GetPathAsync ("" + fishInfo.PathKind, delegate (GameObject pathGo) {
                
                pathGo.transform.SetParent(BattleView.FishContent, false);
                pathGo.transform.localScale = scale;
                pathGo.transform.localPosition = fishInfo.Pos;
                pathGo.transform.localRotation = Quaternion.Euler (angle);
                pathGo.SetActive (true);
                
                //Config
                                    
                BCFishPath bcFishPath = pathGo.GetComponent<BCFishPath>();
                bcFishPath.InitFish ("" + fishInfo.PathKind, fishInfo, pathChild, hasFlipView, BattleView.IsFlipFish, leftSign);
            });
        }

        /// <summary>
        /// Add Fish to Fish Manager.
        /// </summary>
        public void AddFish(BCFish bcFish)
        {
            // Null is ignored, and a duplicate id keeps the first object registered.
            if (bcFish != null)
            {
                if (!FishManager.ContainsKey(bcFish.FishId))
                {
                    FishManager.Add(bcFish.FishId, bcFish);
                }
            }
        }

        /// <summary>
        /// Remove Fish from Fish Manager.
        /// </summary>
        public void RemoveFish(BCFish bcFish)
        {
            // Does nothing when the id is not registered.
            if (FishManager.ContainsKey(bcFish.FishId))
            {
                FishManager.Remove(bcFish.FishId);
            }
        }

        /// <summary>
        /// Add Fish Path to Fish Path Manager.
        /// </summary>
        public void AddPathFish(BCFishPath bcPath)
        {
            // Adds a path only if it is not already in the list.
            if (!_pathManager.Contains(bcPath))
            {
                _pathManager.Add(bcPath);
            }
        }

        /// <summary>
        /// Remove Fish Path from Fish Path Manager.
        /// </summary>
        public void RemovePathFish(BCFishPath bcPath)
        {
            // Boss paths decrement the count, clamped at 0. Example: two bosses give 2; the first
            // removal gives 1 and the music keeps playing, the second gives 0 and the background
            // music restarts.
            if (bcPath.PathKind == PATH_KIND.BOSS)
            {
                _bossCount--;
                if (_bossCount <= 0)
                {
                    _bossCount = 0;
                    PlaySoundBackground();
                }
            }
            _pathManager.Remove(bcPath);
        }

        /// <summary>
        /// Loop All Fish in dictionary Fish Manager and flip on, off.
        /// </summary>
        public void FlipAllFishManager(bool isFlip)
        {
            // TopFlip is called on every registered fish.
            foreach (var entry in FishManager)
            {
                entry.Value.TopFlip(isFlip);
            }
        }

        public IEnumerator ClearFishResponse()
        {
            // Non-boss fish are copied out and removed from the registry at once, so later catches
            // no longer find them; boss fish stay registered.
            Dictionary<int, BCFish> clearFishList = new Dictionary<int, BCFish>();
            foreach (BCFish bcFish in FishManager.Values)
            {
                if (!bcFish.IsBoss && bcFish != null && !clearFishList.ContainsKey(bcFish.FishId))
                {
                    clearFishList.Add(bcFish.FishId, bcFish);
                }
            }

            foreach (BCFish bcFish in clearFishList.Values)
            {
                if (bcFish != null)
                {
                    FishManager.Remove(bcFish.FishId);
                }
            }

            // The whole path list is emptied, boss paths included, before the 2 s wait.
            _pathManager.Clear();
            yield return new WaitForSeconds(2f);
            
            // After the wait, ClearFishFX receives the removed fish and the effect is destroyed 2
            // s later; the music restarts once the request for the effect is made.
            BCObjectPool.Api.GetEffectAsync("ClearFish", delegate (GameObject effect) {
                ClearFishFX clearFish = effect.transform.Find("Fade").gameObject.GetComponent<ClearFishFX>();
                effect.transform.SetParent(BattleView.EffectContent);
                effect.SetActive(true);
                clearFish.AddClearFishList(clearFishList);
                Destroy(effect, 2f);
            });

            PlaySoundBackground();
        }

        /// <summary>
        /// Spawn 1 Fish to Game Scene by demo fish id, fish kind id, path kind.
        /// </summary>
        public void SpawnFishTesting(int fishKind, int pathKind)
        {
            // A fixed payload places the test fish at x 1400, y 400, z 300 with ItemID 0 and no
            // FishID key.
            Dictionary<string, object> fishInfo = new Dictionary<string, object>()
        {
            { "PosZ", 300 }, { "PathKind", pathKind }, { "PosX", 1400 }, { "PosY", 400 }, { "FishKind", fishKind }, { "ItemID", 0 }
        };

            InstanceFish(new FishInfo().Parse(fishInfo));
        }

        /// <summary>
        /// Spawn Parade Fish to Game Scene by fish id, fish kind id, path kind.
        /// </summary>
        public void SpawnParadeFishTesting(int fishKind, int pathKind)
        {
            //Set up parameter
            int fishNum = BCConfig.Api.M_FishPathData.GetFishPathFromKind("" + pathKind).FishNum;
            // The loop runs from 1 to fishNum - 1, so fishNum - 1 fish are built. Example: fishNum
            // 5 gives ids 1 to 4.
            DebugX.Log(fishNum);
            List<object> fishList = new List<object>();
            for (int i = 1; i < fishNum; i++)
            {
                Dictionary<string, object> fish = new Dictionary<string, object>()
                {
                    { "FishID", i }, { "FishKind", fishKind }
                ,{ "SpecialKind", 0 }
                };
                fishList.Add(fish);
            }

            // The server time is faked from the local clock in milliseconds, so the computed
            // latency stays near zero.
            long timeNowSeconds = (long)DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            double timeServer = timeNowSeconds * 1000L;
            Dictionary<string, object> parade = new Dictionary<string, object>()
        {
            { "PathKind", pathKind }, { "BirthTime", 0 },{ "time_server", timeServer },{ "ListFish", fishList }
        };

            //Spawn
            StartCoroutine(SpawnParadeRealTimeResponse(parade));
        }
        #endregion
        //SPAWN FISH END

        //SEND CATCH FISH START
        #region SEND CATCH FISH

        public void SendCatchFish(List<int> listFishId, int bulletMultiple, int gunID)
        {
            // Nothing is sent for a null or empty list; the request carries the skill effects
            // active at sending time.
            if(listFishId != null && listFishId.Count > 0)
            {
                BCBattleService.Api.SendRequest("USER_CATCH_FISH",
                    "ListFish", listFishId,
                    "BulletMultiple", bulletMultiple,
                    "GunID", gunID,
                    "skill_effect_list", SkillController.Api.SkillEffectList());
            }
            
        }

        public void CatchFishResponse(Dictionary<string, object> dataResponse)
        {
            int stationID = Utils.Get<int>(dataResponse, "StationID");
            int realStationID = GetStationView(stationID);
            // All seat comparisons below use the remapped station.
            bool isMine = realStationID == MySelfInfo.StationId;

            if (isMine)
            {
                // The level-up display runs only when the level rises, but the stored Level is
                // always replaced by the server value.
                if (dataResponse.ContainsKey("Level"))
                {
                    int level = Utils.Get<int>(dataResponse, "Level");
                    if (level > MySelfInfo.Level)
                    {
                        BattleView.UserUpdateLevel(realStationID, level);
                    }
                    MySelfInfo.Level = level;
                }

                if (dataResponse.ContainsKey("Exp"))
                {
                    MySelfInfo.Exp = Utils.Get<long>(dataResponse, "Exp");
                }

                if (dataResponse.ContainsKey("energy"))
                {
                    SkillController.Api.UpdateUserSkillEnergy(Utils.Get<int>(dataResponse, "energy"));
                }
            }

            int gunID = Utils.Get<int>(dataResponse, "GunID");
            List<object> listCatchedFish = Utils.Get<List<object>>(dataResponse, "catched_fish");
            if (listCatchedFish != null)
            {
                foreach (Dictionary<string, object> data in listCatchedFish)
                {
                    int fishId = Utils.Get<int>(data, "FishID");

                    // The reward shown comes from the last key present, in the order GoldReward,
                    // battle_point_reward, pk_point_reward.
                    long goldReward = 0;
                    if (data.ContainsKey("GoldReward"))
                    {
                        goldReward = Utils.Get<long>(data, "GoldReward");
                    }

                    //Special Challenge
                    if (data.ContainsKey("battle_point_reward"))
                    {
                        goldReward = Utils.Get<long>(data, "battle_point_reward");
                    }
                    
                    if (data.ContainsKey("pk_point_reward"))
                    {
                        goldReward = Utils.Get<long>(data, "pk_point_reward");
                    }

                    //Skill effect on Fish
                    if (data.ContainsKey("effect_on_fish"))
                    {
                        // Skill effects are applied to the fish named by fish_effect_id, which
                        // need not be the caught fish; a skill is skipped on boss or parade paths
                        // unless its config allows them.
                        Dictionary<string, object> effect_on_fish = Utils.Get<Dictionary<string, object>>(data, "effect_on_fish");
                        int fish_effect_id = Utils.Get<int>(effect_on_fish, "fish_effect_id");
                        List<object> skill_effect_list = Utils.Get<List<object>>(effect_on_fish, "skill_effect_list");
                        if (FishManager.ContainsKey(fish_effect_id) && FishManager[fish_effect_id] != null)
                        {
                            BCFish fishEffect = FishManager[fish_effect_id];
                            foreach (int skillId in skill_effect_list)
                            {
                                var skillBase = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId);
                                if (!skillBase.IsEffectOnBoss && fishEffect.GetPathFish().PathKind == PATH_KIND.BOSS)
                                {
                                    continue;
                                }

                                if (!skillBase.IsEffectOnParadeFish && fishEffect.GetPathFish().PathKind == PATH_KIND.PARADE_FISH)
                                {
                                    continue;
                                }

                                fishEffect.AddFishEffect(skillBase);
                            }
                        }
                    }
                    
                    // Entries with a FishID of 0 or less only apply the effects above.
                    if (fishId > 0)
                    {
                        // If the caught fish was the locked one, the lock is dropped, and every
                        // tracked bullet, from any seat, loses its lock id.
                        if (LockFishId == fishId)
                        {
                            RefreshLockFish();
                            foreach (BCBullet bullet in _bulletManager)
                            {
                                if (bullet != null)
                                {
                                    bullet.LockedFishId = 0; //Define bullet has no lock fish
                                }
                            }
                        }

                        // With TotalGold present, the local seat gets the catch gold animation and
                        // an updated MySelfInfo, while other seats only get their total.
                        if (dataResponse.ContainsKey("TotalGold"))
                        {
                            long totalGold = Utils.Get<long>(dataResponse, "TotalGold");
                            if (isMine)
                            {
                                BattleView.UserUpdateGoldCatchFish(realStationID, goldReward, totalGold);
                                MySelfInfo.Gold = totalGold;
                            }
                            else
                            {
                                BattleView.UserUpdateGold(realStationID, totalGold);
                            }
                        }

                        // Special fish handle their own death and effects; true skips the normal
                        // path below.
                        bool isSpecialFish = ProcessSpecialFishDie(data, goldReward, gunID, realStationID);
                        if (isSpecialFish)
                        {
                            continue;//Ignore normal way catch fish
                        }

                        //Normal way fish process
                        if (FishManager.ContainsKey(fishId) && FishManager[fishId] != null)
                        {
                            BCFish fish = FishManager[fishId];

                            InstanceFishFx(realStationID, goldReward, fish);
                            fish.PlayDie();
                        }

                    }
                }
            }
        }

        public void CatchSpecialFishResponse(Dictionary<string, object> dataResponse)
        {
            // Special catches share the same payload handling as normal catches.
            CatchFishResponse(dataResponse);
        }

        public void RefreshLockFish()
        {
            // Drops the lock and returns to selection mode; CheckLockFish(true) only sets the
            // flag.
            LockFishId = 0;
            BattleView.UpdateUnLockFish();
            IsCheckLockFish = true;
            CheckLockFish(IsCheckLockFish);
            BattleView.LockFishState();
        }

        public void UpdateMyselfGold(long totalGold)
        {
            // Stores the new total and updates the local seat's gold label.
            MySelfInfo.Gold = totalGold;
            BattleView.UserUpdateGold(MySelfInfo.StationId, totalGold);
        }

        #region CATCH FISH FUNCTION

        /// <summary>
        /// Xử lý đánh cá đặc biệt
        /// </summary>
        /// <param name="data">data cá chết</param>
        /// <param name="goldReward">Tiền thưởng</param>
        /// <param name="gunID">Súng bắn</param>
        /// <param name="stationId">Chỗ của người bắn cá</param>
        /// <returns></returns>
        private bool ProcessSpecialFishDie(Dictionary<string, object> data, long goldReward, int gunID, int stationId)
        {
            // Returns false when the fish is not registered or its group type is not handled, so
            // the caller runs the normal death. The checks run in the order: card delivery, item
            // fish, fish game, group type.
            int fishId = Utils.Get<int>(data, "FishID");
            long fishGameGold = Utils.Get<long>(data, "fish_game_gold");
            bool isMine = MySelfInfo.StationId == stationId;
            if (!FishManager.ContainsKey(fishId)) return false;
            BCFish fish = FishManager[fishId];
            
            // A COF entry sends a consumable card flying from the fish to the catching seat's
            // avatar and does not end processing; shop ids missing from ListConsumable are
            // skipped.
            if (data.ContainsKey("COF"))
            {
                Dictionary<string, object> cof = Utils.Get<Dictionary<string, object>>(data, "COF");
                int shop_id = Utils.Get<int>(cof, "shop_id");
                if (BCCache.Api.DataConfig.ListConsumable.ContainsKey(shop_id))
                {
                    ConsumableItemData card_item = BCCache.Api.DataConfig.ListConsumable[shop_id];
                    int quantity = Utils.Get<int>(cof, "quantity");

                    //GET METADATA ON DELIVERY ITEM (IF NEEDED).
                    Vector3 targetPos = BattleView.UserInDeskList[stationId].AvatarImage.transform.position;
                    
                    //Process delivery to pool
                    BCObjectPool.Api.GetEffectAsync("FishItemDelivery", delegate (GameObject goDelivery)
                    {
                        goDelivery.transform.SetParent(BattleView.TopPriorityContent);
                        BCSpecialFishItemDeliveryView deliveryView = goDelivery.GetComponent<BCSpecialFishItemDeliveryView>();
                        deliveryView.transform.position = fish.transform.position;
                        goDelivery.SetActive(true);
                        deliveryView.Init(card_item, targetPos, false, false);
                    });
                }
            }
            
            //TH1: con cá có kích tặng item
            if (fish.HasItem)
            {
                // For an item fish, the item flies from its own view to the avatar, and the reward
                // effect and death run inside the pool callback; this branch returns true in every
                // case.
                BCSpecialFishItemView foundItemView = fish.transform.GetComponentInChildren<BCSpecialFishItemView>();
                if (foundItemView != null)
                {
                    //GET METADATA ON DELIVERY ITEM (IF NEEDED).
                    
                    Vector3 targetPos = BattleView.UserInDeskList[stationId].AvatarImage.transform.position;
                    
                    //Process delivery to pool
                    BCObjectPool.Api.GetEffectAsync("FishItemDelivery", delegate (GameObject goDelivery)
                    {
                        goDelivery.transform.SetParent(BattleView.TopPriorityContent);
                        BCSpecialFishItemDeliveryView deliveryView = goDelivery.GetComponent<BCSpecialFishItemDeliveryView>();
                        deliveryView.transform.position = foundItemView.transform.position;

                        foundItemView.gameObject.SetActive(false);
                        goDelivery.SetActive(true);
                        deliveryView.Init(foundItemView.itemData, targetPos, false, false);
                        
                        //THIS FISH WILL DIED AFTER 0.5S
                        InstanceFishFx(stationId, goldReward, fish);
                        fish.PlayDie();
                    });
                    
                    
                }

                return true;
            }
            //1, 2, 3 Miniganme.
            else if (fish.HasFishGame && fishGameGold > 0)
            {
                // A fish game starts only for the local catcher and only when fish_game_gold is
                // positive; the fish dies for every seat, with no gold effect from this branch.
                BCSpecialFishItemView foundItemView = fish.transform.GetComponentInChildren<BCSpecialFishItemView>();
                if (foundItemView != null && isMine)
                {
                    FishGameType fishGameId = foundItemView.FishGameId;
                    switch (fishGameId)
                    {
                        case FishGameType.ONE_TWO_THREE:
                            // The popup opens only on an ec 0 reply, showing the fish's gold and
                            // the returned prize_gold.
                            BCBattleService.Api.SendFishGameStart((dataResponse) =>
                            {
                                int ec = Utils.Get<int>(dataResponse, "ec");
                                if (ec == 0)
                                {
                                    long new1To3Gold = Utils.Get<long>(dataResponse, "prize_gold");
                                    
                                    BCViewHelper.Api.Popup.Show("OneTwoThreeView",(go)=> {
                                        OneTwoThreeView mini1v3 = go.GetComponent<OneTwoThreeView>();
                                        mini1v3.SetData(fishGameGold, new1To3Gold);
                                    });
                                }
                            }, fish.FishId, (int)foundItemView.FishGameId,fishGameGold);
                            break;
                    }
                }

                //THIS FISH WILL DIED AFTER 0.5S
                fish.PlayDie();

                return true;
            }

            //TH3: Tạo hiệu ứng khi cá có skill
            var fishConfig = BCCache.Api.DataConfig.FishWiki[fish.FishKind];
            switch (fishConfig.GroupType)
            {
                case EnumFishGroupType.King:
                    // King: every registered on-screen fish whose kind equals the configured child
                    // kind is hit, and the local catcher reports their ids together with the
                    // effect id.
                    FishKingData fishChildKind = BCCache.Api.DataConfig.FishKingData[fishConfig.FishKind];
                    List<BCFish> fishKings = FishManager.Values.ToList().FindAll(x => x.FishKind == fishChildKind.FishChildId);
                    List<int> listFishIdKing = new List<int>();
                    foreach (BCFish bcFish in fishKings)
                    {
                        if (bcFish != null)
                        {
                            if (!CheckOverlapFish(bcFish.GetRect()))
                            {
                                continue;
                            }
                            listFishIdKing.Add(bcFish.FishId);
                            bcFish.PlayBulletHit();
                        }
                    }
                    if (isMine)
                    {
                        if (BCConfig.Api.GameBattleData.SendCatchSpecialFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendCatchSpecialFish(fishId, fishConfig.EffectId, listFishIdKing, gunID);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }
                    InstanceFishFx(stationId, goldReward, fish);
                    fish.PlayDie();
                    break;

                case EnumFishGroupType.Bomb:
                    //process fish
                    List<BCFish> fishBombs = FishManager.Values.ToList();
                    List<int> listFishIdBomb = new List<int>();
                    foreach (BCFish bcFish in fishBombs)
                    {
                        if (bcFish != null)
                        {
                            if (!CheckOverlapFish(bcFish.GetRect()))
                            {
                                continue;
                            }
                            listFishIdBomb.Add(bcFish.FishId);
                            bcFish.PlayBulletHit();
                        }
                    }

                    //gui len server
                    if (isMine)
                    {
                        if (BCConfig.Api.GameBattleData.SendCatchSpecialFish != null)
                        {
                            BCConfig.Api.GameBattleData.SendCatchSpecialFish(fishId, fishConfig.EffectId, listFishIdBomb, gunID);
                        }
                        else
                        {
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                        }
                    }
                    //instance effect
                    var effectData = BCCache.Api.DataConfig.SpecialFishFx[fishConfig.EffectId];
                    string effectName = effectData.EffectName;
                    
                    // The blast is placed at the fish's x and y with z 0 and returned to the pool
                    // after 4 s; this fish is destroyed rather than played dying.
                    BCObjectPool.Api.GetEffectAsync (effectName, delegate (GameObject bombFxGo) {
                        bombFxGo.name = effectName;
				
                        bombFxGo.transform.SetParent (BattleView.NetContent, false);
                        bombFxGo.transform.position = new Vector3 (fish.transform.position.x, fish.transform.position.y, 0);
                        bombFxGo.transform.localScale = Vector3.one;
                        bombFxGo.transform.SetAsLastSibling ();
                        bombFxGo.SetActive (true);

                        StartCoroutine (BCObjectPool.Api.DelayPushEffect (4f, bombFxGo.name, bombFxGo));

                        InstanceFishFx(stationId, goldReward, fish);
                        fish.Destroy();
                    });
                    break;
                case EnumFishGroupType.BlackHole:
                    // Black hole: the effect reports fish through OnUpdateBlackHoleFx, and each
                    // call builds a new id list from the fish inside its radius at that moment.
                    var effectDataBlackHole = BCCache.Api.DataConfig.SpecialFishFx[fishConfig.EffectId];
                    string effectNameBlackHole = effectDataBlackHole.EffectName;
                    
                    BCObjectPool.Api.GetEffectAsync(effectNameBlackHole, delegate(GameObject go)
                    {
                        go.name = effectNameBlackHole;
                        go.SetActive(true);
                        BCBlackHoleFishFxView blackObj = go.GetComponent<BCBlackHoleFishFxView>();
                        blackObj.transform.SetParent(BattleView.NetContent, false);
                        blackObj.transform.position = new Vector3(fish.transform.position.x,fish.transform.position.y,0);
                        blackObj.transform.localScale = Vector3.one;
                        blackObj.gameObject.SetActive(true);
                        blackObj.Init(effectDataBlackHole);
                        blackObj.transform.SetAsLastSibling();

                        blackObj.OnUpdateBlackHoleFx = ((fxData) =>
                        {
                            List<int> fishIds = new List<int>();

                            foreach (var item in FishManager.Values)
                            {
                                if (item != null)
                                {
                                    if (!CheckOverlapFish(item.GetRect()))
                                    {
                                        continue;
                                    }
                                    Vector3 pos = item.transform.position;
                                    pos.z = 0;
                                    // Fish z is ignored and distance is measured to the effect's
                                    // position. Example: with EffectValue 3, a fish 2.5 away is
                                    // caught and one 3.5 away is not.
                                    float distance = (pos - fxData.transform.position).magnitude;
                                    if (distance <= fxData.Data.EffectValue)
                                    {
                                        fishIds.Add(item.FishId);
                                        item.PlayBulletHit();
                                    }
                                }

                            }
  
                            if (isMine)
                            {
                                if (BCConfig.Api.GameBattleData.SendCatchSpecialFish != null)
                                {
                                    BCConfig.Api.GameBattleData.SendCatchSpecialFish(fishId, fishConfig.EffectId, fishIds, gunID);
                                }
                                else
                                {
                                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                                }
                            }
                           
                        });

                        blackObj.OnCompleteFx = (fxData =>
                        {
                        });

                        InstanceFishFx(stationId, goldReward, fish);
                        fish.PlayDie();
                        
                    });

                    break;
                case EnumFishGroupType.Lighting:
                    // Lightning: candidates are registered on-screen fish of a different kind,
                    // sorted nearest first and limited to EffectValue.
                    List<BCFish> chainFish = new List<BCFish>();

                    foreach (var item in FishManager.Values)
                    {
                        if (item != null && item.FishKind != fish.FishKind &&  CheckOverlapFish(item.GetRect()))
                        {
                            chainFish.Add(item);
                        }
                    }

                    chainFish.Sort(delegate (BCFish X, BCFish Y)
                    {
                        float distanceX = (fish.transform.position - X.transform.position).magnitude;
                        float distanceY = (fish.transform.position - Y.transform.position).magnitude;

                        return distanceX.CompareTo(distanceY);
                    });

                    var effectDataLight = BCCache.Api.DataConfig.SpecialFishFx[fishConfig.EffectId];
                    
                    int numberEffect = effectDataLight.EffectValue;
                    if (chainFish.Count < numberEffect)
                    {
                        numberEffect = chainFish.Count;
                    }

                    float time = 0.2f;

                    // The caught fish is put at the head of the chain and each neighbouring pair
                    // gets a bolt. Example: EffectValue 3 with five candidates gives a chain of
                    // four, bolts fish→c1, c1→c2, c2→c3, and ids for all four fish, the lightning
                    // fish included.
                    if (numberEffect > 0)
                    {
                        chainFish.Insert(0, fish);
                        numberEffect += 1;
                        List<int> listId = new List<int>();
                        for (int i = 0; i < numberEffect - 1; i++)
                        {
                            BCFish curFish = chainFish[i];
                            BCFish nextFish = chainFish[i + 1];
                            curFish.PlayBulletHit();
                            // Both ends of each link stop on their paths until the delayed call
                            // resumes those still registered.
                            curFish.GetPathFish().Pause();
                            nextFish.GetPathFish().Pause();

                            listId.Add(curFish.FishId);

                            if (i == numberEffect - 2)
                            {
                                listId.Add(nextFish.FishId);
                                nextFish.PlayBulletHit();
                            }

                            string effectNameLight = effectDataLight.EffectName;
                            BCObjectPool.Api.GetEffectAsync (effectNameLight, delegate (GameObject go) {
                                go.name = effectNameLight;
                                BCLightFishFxView lightFx = go.transform.GetComponent<BCLightFishFxView>();
                                lightFx.transform.SetParent(BattleView.NetContent, false);
                                
                                go.SetActive(true);

                                // A bolt whose ends were destroyed before the pooled effect
                                // arrived goes straight back to the pool.
                                if (curFish != null && nextFish != null)
                                {
                                    lightFx.Init(curFish.gameObject, nextFish.gameObject);
                                }
                                else
                                {
                                    BCObjectPool.Api.PushEffect(go.name, go);
                                }
                            });
                            
                        }

                        // After 0.2 s the surviving fish swim on, the lightning fish dies, and the
                        // local catcher reports the chain ids.
                        LeanTween.delayedCall(time, () =>
                        {
                            foreach (int id in listId)
                            {
                                if (FishManager.ContainsKey(id))
                                {
                                    BCFish item = FishManager[id];
                                    if (item != null)
                                    {
                                        item.PlaySwim();
                                        item.GetPathFish().Resume();
                                    }

                                }
                            }

                            InstanceFishFx(stationId, goldReward, fish);
                            fish.PlayDie();

                            if (isMine)
                            {
                                if (BCConfig.Api.GameBattleData.SendCatchSpecialFish != null)
                                {
                                    BCConfig.Api.GameBattleData.SendCatchSpecialFish(fishId, fishConfig.EffectId, listId, gunID);
                                }
                                else
                                {
                                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                                }
                            }
                        });
                    }
                    else
                    {
                        // With no candidates, the lightning fish dies like a normal fish.
                        InstanceFishFx(stationId, goldReward, fish);
                        fish.PlayDie();
                    }

                    break;
                case EnumFishGroupType.Wheel:
                    // Wheel: the death and reward play for every seat, and only the local catcher
                    // goes on to the wheel; the position is saved before the fish dies.
                    Vector3 fishPosition = fish.transform.position;
                    InstanceFishFx(stationId, goldReward, fish);
                    fish.PlayDie();

                    if (!MySelfInfo.StationId.Equals(stationId))
                    {
                        return true;
                    }
                    
                    // idSuiteDropRate and the reward set chosen by the effect's EffectValue are
                    // given to the wheel view.
                    Dictionary<string, object> special_fish_info = Utils.Get<Dictionary<string, object>>(data, "special_fish_info");
                    var idSuiteDropRate =Utils.Get<int>(special_fish_info,"idSuiteDropRate");
                    var effectDataWheel = BCCache.Api.DataConfig.SpecialFishFx[fishConfig.EffectId];
                    int effectValue = effectDataWheel.EffectValue;
                    var rewards = BCCache.Api.DataConfig.GetSuiteDropRateRewards(effectValue);
                    BCObjectPool.Api.GetEffectAsync (effectDataWheel.EffectName, delegate (GameObject goFx) {
                        goFx.name = effectDataWheel.EffectName;
                        BCSpinFishFxView wheelFx = goFx.GetComponent<BCSpinFishFxView>();
                        goFx.SetActive(true);
						
                        Vector3 finalPos = fishPosition;
                        finalPos.z = 0;
                        BCUserInDesk targetDesk = BattleView.UserInDeskList[stationId];
                        // The wheel is parented to the catching seat with that seat's scale, then
                        // moved to the fish's position with z 0.
                        wheelFx.transform.SetParent(targetDesk.transform, false);
                        wheelFx.transform.localScale = targetDesk.transform.localScale;
                        wheelFx.transform.SetAsLastSibling();
                        wheelFx.transform.position = finalPos;
                        wheelFx.Init(rewards, idSuiteDropRate, targetDesk.Gun.transform.position);
                        
                        // After the wheel's total delay, an item is delivered only when the wheel
                        // produced one; Api is checked because the battle may have ended while it
                        // spun.
                        LeanTween.delayedCall(wheelFx.TotalDelay(), () =>
                        {
                            if (wheelFx.dropItem == null) return;
                            BCObjectPool.Api.GetEffectAsync ("FishItemDelivery", delegate(GameObject goDelivery)
                            {
                                if (BCBattleController.Api != null)
                                {
                                    goDelivery.name = "FishItemDelivery";
                                    BCSpecialFishItemDeliveryView deliveryView =
                                        goDelivery.GetComponent<BCSpecialFishItemDeliveryView>();
                                    deliveryView.transform.SetParent(wheelFx.transform.parent);
                                    goDelivery.SetActive(true);
                                    deliveryView.AppearTime *= 2;
                                    deliveryView.transform.position = wheelFx.goFxWin.transform.position;

                                    // The delivery view takes the wheel parent's scale, with y
                                    // negated when the wheel's world y scale is negative.
                                    var scale = wheelFx.transform.parent.localScale;
                                    if ( wheelFx.transform.lossyScale.y < 0f)
                                    {
                                        scale.y *= -1;
                                    }

                                    deliveryView.transform.localScale = scale;
                                    deliveryView.Init(wheelFx.dropItem, targetDesk.AvatarImage.transform.position, true,true);
                                
                                }
                            
                            });
                        });
                    });
                    break;
                // Other group types are not special and fall back to the normal death.
                default:
                    return false;
            }

            return true;
        }

        public void SendCatchSpecialFish(int fishId, int effectID, List<int> ids, int gunID)
        {
            // Nothing is sent for a null or empty id list.
            if ( ids != null && ids.Count > 0)
            {
                BCBattleService.Api.SendRequest("USER_CATCH_SPECIAL_FISH", "FishID", fishId, "effect_id", effectID, "ids", ids, "GunID", gunID);
            }
        }
        #endregion

        private void BossDieResponse(Dictionary<string, object> dataResponse)
        {
            int bossId = Utils.Get<int>(dataResponse, "BossID");
            int userId = Utils.Get<int>(dataResponse, "UserID");
            int goldReward = Utils.Get<int>(dataResponse, "GoldReward");

            // The local gold total is increased by the reward with no label update here.
            bool isMyself = userId == MySelfInfo.UserId;
            if (isMyself)
            {
                long totalGold = goldReward + MySelfInfo.Gold;
                MySelfInfo.Gold = totalGold;
            }

            if (bossId > 0 && FishManager.ContainsKey(bossId) && FishManager[bossId] != null)
            {
                BCFish fish = FishManager[bossId];
                // The reward effect is tied to the first active seat whose user id matches; that
                // seat's station is passed through GetStationView before use.
                foreach (BCUserInDesk user in BattleView.UserInDeskList)
                {
                    if (user.isActiveAndEnabled)
                    {
                        if (userId == user.UserInfo.UserId)
                        {
                            int stationViewID = GetStationView(user.UserInfo.StationId);
                            InstanceFishFx(stationViewID, goldReward, fish);
                            fish.PlayDie();
                            return;
                        }
                    }
                }
                // With no matching active seat, station -1 gives the effect no gun or avatar
                // position and skips the medal stage.
                InstanceFishFx(-1, goldReward, fish);
                fish.PlayDie();
            }
        }

        private void BossRewardResponse(Dictionary<string, object> dataResponse)
        {
            long goldReward = Utils.Get<long>(dataResponse, "GoldReward");
            int userId = Utils.Get<int>(dataResponse, "UserID");
            int bossId = Utils.Get<int>(dataResponse, "BossID");
            int stationId = Utils.Get<int>(dataResponse, "StationID");
            int realStationID = GetStationView(stationId);
            long totalGold = Utils.Get<long>(dataResponse, "TotalGold");

            // The boss reward shows the GOLD gold effect, with the medal left to the fish's
            // default size; the boss is not killed here.
            if (FishManager.ContainsKey(bossId) && FishManager[bossId] != null)
            {
                BCFish fish = FishManager[bossId];
                InstanceFishFx(realStationID, goldReward, fish, FISH_SIZE.NONE, FISH_SIZE.GOLD);
            }

            bool isMyself = realStationID == MySelfInfo.StationId;
            if (isMyself)
            {
                BattleView.UserUpdateGoldCatchFish(realStationID, goldReward, totalGold);
            }
            else
            {
                BattleView.UserUpdateGold(realStationID, totalGold);
            }
        }

        private void JackPotResponse(Dictionary<string, object> dataResponse)
        {

            long goldReward = Utils.Get<long>(dataResponse, "GoldReward");
            int userId = Utils.Get<int>(dataResponse, "UserID");
            int bossId = Utils.Get<int>(dataResponse, "BossID");
            int stationId = Utils.Get<int>(dataResponse, "StationID");
            int realStationID = GetStationView(stationId);
            long totalGold = Utils.Get<long>(dataResponse, "TotalGold");

            // The jackpot uses the boss's default effect sizes, kills the boss and hides the
            // jackpot display.
            if (FishManager.ContainsKey(bossId) && FishManager[bossId] != null)
            {
                BCFish fish = FishManager[bossId];
                InstanceFishFx(realStationID, goldReward, fish, FISH_SIZE.NONE, FISH_SIZE.NONE);
                fish.PlayDie();
                BattleView.HideJackpot();
            }

            bool isMyself = realStationID == MySelfInfo.StationId;
            if (isMyself)
            {
                BattleView.UserUpdateGoldCatchFish(realStationID, goldReward, totalGold);
            }
            else
            {
                BattleView.UserUpdateGold(realStationID, totalGold);
            }
        }


        private void UpdateJackpotPrice(Dictionary<string, object> dataResponse)
        {
            // Passes the new jackpot price to the view.
            long jackpotPrice = Utils.Get<long>(dataResponse, "JackpotPrice");

            BattleView.UpdateJackpotPrice(jackpotPrice);
        }
        

        #endregion
        //SEND CATCH FISH END

        //USER FIRE START
        #region USER FIRE

        public void UserFire(float angle, int lockFishId)
        {
            // The current bullet multiple and gun kind of the local seat are read before any money
            // check.
            var bulletMultiple = BattleView.GetBulletMultipleFromStationID(MySelfInfo.StationId);
            var gunKind = BattleView.GetGunKindFromStationID(MySelfInfo.StationId);
            switch (BCConfig.Api.GameState)
            {
                // Demo never fires.
                case GAME_STATE.DEMO:
                    return;
                // In PK, a gold value of 0 or less blocks the shot with a message.
                case GAME_STATE.PK:
                    if (MySelfInfo.Gold <= 0)
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_PK_OUT_OF_BULLET"));
                        return;
                    }
                    break;
                case GAME_STATE.BATTLE:
                case GAME_STATE.CHALLENGE:
                case GAME_STATE.TOURNAMENT:
                    // With buy-more on, the player is out of money when gold is below the first
                    // multiple's cost (without ammo) or at most 0 (with ammo). Example: first
                    // multiple 10 and gold 7 without ammo means no shot, and the buy-more flow
                    // starts.
                    if (BCConfig.Api.GameBattleData.isBuyMore)
                    {
                        if ((MySelfInfo.Gold < gunKind.BulletMultiple[0].Money && !BCConfig.Api.GameBattleData.isUseAmmo) ||
                            (MySelfInfo.Gold <= 0 && BCConfig.Api.GameBattleData.isUseAmmo))
                        {
                            
                            // A lock with cooldown left is dropped so auto-fire on the locked fish
                            // stops.
                            var lockTimeLeft= BattleView.CheckLockFishCoolDown();
                            if (lockTimeLeft > 0)
                            {
                                RefreshLockFish();
                            }

                            if (BCConfig.Api.GameBattleData.NotEnoughMoneyAction != null)
                            {

                                // Only challenge and tournament pass a buy-more list; other states
                                // pass null.
                                List<BuyMoreData> buyMoreData = null;
                                switch (BCConfig.Api.GameState)
                                {
                                    case GAME_STATE.CHALLENGE:
                                        buyMoreData = BCCache.Api.DataConfig.Challenges
                                            .Find(x => x.BattleID ==
                                                       BCChallengeController.Api.GetChallengeBattleID())
                                            .BuyMoreListData;
                                        break;
                                    case GAME_STATE.TOURNAMENT:
                                        buyMoreData = BCCache.Api.DataConfig.TournamentDatas[
                                                BCTournamentController.Api.GetTournamentType()]
                                            .BuyMoreListData;
                                        break;
                                }

                                BCConfig.Api.GameBattleData.NotEnoughMoneyAction(gunKind, BCConfig.Api.GameBattleData.isUseAmmo, buyMoreData);
                            }
                            else
                            { 
                                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                            }
                            return;
                        }
                    }

                    // Without ammo, when the current multiple costs more than gold and more than
                    // the first multiple, the gun drops to the first multiple and this shot is
                    // skipped. Example: multiple 100, first 10 and gold 50 switch to 10.
                    if (MySelfInfo.Gold < bulletMultiple.Money && BCConfig.Api.GameState != GAME_STATE.DEMO &&
                        bulletMultiple.Money > gunKind.BulletMultiple[0].Money && !BCConfig.Api.GameBattleData.isUseAmmo)
                    {
                        BattleView.UserInDeskList[MySelfInfo.StationId].UpdateGunMultiple(gunKind.BulletMultiple[0].Money);
                        ChangeMyselfGunInGame(gunKind.ID, gunKind.BulletMultiple[0].Money);
                        SendChangeGunIngame(gunKind.ID);
                        return;
                    }
                    break;
            }

            // Out-of-range angles produce neither a request nor a bullet.
            if (CheckMaxRangeGun(angle,MySelfInfo.StationId))
            {
                BattleView.UserShot(MySelfInfo.StationId, angle);
                if (BCConfig.Api.GameBattleData.SendUserFire != null)
                {
                    BCConfig.Api.GameBattleData.SendUserFire(angle, bulletMultiple.Money, gunKind.ID, lockFishId);
                }
                else
                {
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                }
                // The local bullet is created at once and marked as the player's own, without
                // waiting for the server.
                BCBullet bcBullet = InstanceFire(MySelfInfo.StationId, angle, bulletMultiple.Money, lockFishId, gunKind.ID, gunKind.GunRadius);

                bcBullet.IsMine = true;
                AddBullet(bcBullet);
            }
        }
        
        public void ShowNotEnoughMoneyBox(GunKindInfo gunKindInfo, bool isUseAmmo, List<BuyMoreData> buyMoreData)
        {

            // Both buttons quit the battle and then open the gem view in diamonds.
            if (_confirmNoMoney == null)
            {
                _confirmNoMoney = BCViewHelper.Api.ShowConfirmBox(LanguageManager.api.GetKey("ID_GUI_BATTLE_NOT_ENOUGH_MONEY"), () =>
                {
                    QuitBattle(() =>
                    {
                        BCGameController.Api.ShowGemView(EnumChargeUnit.Diamond);
                    });
                },() =>
                {
                    QuitBattle(() =>
                    {
                        BCGameController.Api.ShowGemView(EnumChargeUnit.Diamond);
                    });
                });
            }

        }

        public void ShowQuickBuy(GunKindInfo gunKindInfo, bool isUseAmmo, List<BuyMoreData> buyMoreListData)
        {
            // When the quick-buy flow ends, the battle quits if gold is still below the first
            // multiple's cost.
            BCViewHelper.Api.Popup.Show("ChallengeQuickBuyView", (go) => {
                ChallengeQuickBuyView popup = go.GetComponent<ChallengeQuickBuyView>();
                popup.InitQuickBuy(buyMoreListData, isUseAmmo, () => {
                    if (MySelfInfo.Gold < gunKindInfo.BulletMultiple[0].Money)
                    {
                        BCConfig.Api.GameBattleData.QuitBattle(null);
                    }
                });
            });
        }

        public void AddBullet(BCBullet bcBullet)
        {
            // Adds a bullet only if it is not already tracked.
            if (!_bulletManager.Contains(bcBullet))
            {
                _bulletManager.Add(bcBullet);
            }
        }

        /// <summary>
        /// Reads and writes the local seat's gun group on the view.
        /// </summary>
        public int GunGroupID
        {
            set => BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunGroupID = value;
            get  => BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunGroupID;
        }

        /// <summary>
        /// Reads and writes the local seat's gun kind on the view.
        /// </summary>
        public int GunID
        {
            set  => BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunKindID = value;
            get =>  BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunKindID;
        }

        public void ChangeMyselfGunInGame(int gunID, int bulletMultiple)
        {
            // Updates the seat's gun, sets the gun-skill icon from the gun's SkillID, and plays
            // the change_gun effect, destroyed after 1.5 s.
            BattleView.UserInDeskList[MySelfInfo.StationId].UpdateGunKindID(MySelfInfo.StationId, bulletMultiple, gunID);
            int skillID = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunID).SkillID;
            BattleView.SkillGroupsView.SetSkillIcon(EnumIngameSkillType.GUN_SKILL, SkillController.GunSkillSlot, skillID);
            InstanceChangeGunFx("change_gun", MySelfInfo.StationId, 1.5f);
        }

        public void RemoveBullet(BCBullet bcBullet)
        {
            // Stops tracking the bullet without destroying it.
            _bulletManager.Remove(bcBullet);
        }

        /// <summary>
        /// Stations above 1 and stations 0 and 1 use different angle windows. Example: with
        /// MaxAngleGun 180 and MinAngleGun 10, stations 0–1 accept [-10, 170] or [-170, -160], and
        /// stations 2–3 accept (-170, 10) or (160, 170).
        /// </summary>
        private bool CheckMaxRangeGun(float angle, int stationId)
        {

            if (((angle > -(BCConfig.Api.MaxAngleGun - BCConfig.Api.MinAngleGun) && angle < BCConfig.Api.MinAngleGun) ||
                (angle > (BCConfig.Api.MaxAngleGun - 2 * BCConfig.Api.MinAngleGun) && angle < BCConfig.Api.MaxAngleGun - BCConfig.Api.MinAngleGun)) && stationId > 1)
            {
                return true;
            }
            else if ((angle >= -BCConfig.Api.MinAngleGun && angle <= (BCConfig.Api.MaxAngleGun - BCConfig.Api.MinAngleGun) ||
                     (angle >= -(BCConfig.Api.MaxAngleGun - BCConfig.Api.MinAngleGun) && angle <= -(BCConfig.Api.MaxAngleGun - 2 * BCConfig.Api.MinAngleGun))) && stationId <= 1)
            {
                return true;
            }
            
            return false;
        }

        public void SendUserFire(float angle, int bulletMultiple, int gunID, int lockedFishId)
        {
            // The outgoing angle is mirrored with the local view station's sign. Example: on a
            // flipped view 45° goes out as -45°, and UserFireResponse applies the same sign when
            // it receives others' shots.
            angle *= GetAngleView(MySelfInfo.StationId);
            BCBattleService.Api.SendRequest("USER_FIRE",
                                        "GunID",
                                        gunID,
                                        "BulletMultiple",
                                        bulletMultiple,
                                        "Angle",
                                        angle,
                                        "LockedFishID",
                                        lockedFishId);
        }

        public void UserFireResponse(Dictionary<string, object> dataResponse)
        {
            int stationID = Utils.Get<int>(dataResponse, "StationID");
            int realStationID = GetStationView(stationID);
            // Gold is taken from the last key present in the order Gold, battle_gold, bullet_left,
            // and stays 0 when none is present.
            long totalGold = 0;
            if (dataResponse.ContainsKey("Gold"))
            {
                totalGold = Utils.Get<long>(dataResponse, "Gold");
            }

            if (dataResponse.ContainsKey("battle_gold"))
            {
                totalGold = Utils.Get<long>(dataResponse, "battle_gold");
            }

            if (dataResponse.ContainsKey("bullet_left"))
            {
                totalGold = Utils.Get<long>(dataResponse, "bullet_left");
            }

            if (dataResponse.ContainsKey("BulletMultiple") && BCConfig.Api.GameBattleData.isUseAmmo)
            {
                // In ammo mode the seat's multiple follows the server value; the old value is kept
                // so the gun kind is refreshed only when the multiple changed.
                var lastBulletMultiple = BattleView.UserInDeskList[realStationID].CurrentBulletMultiple.Money;
                BattleView.UserInDeskList[realStationID].CurrentBulletMultiple.Money = Utils.Get<int>(dataResponse, "BulletMultiple");
                BattleView.UserInDeskList[realStationID].UpdateGunMultiple(BattleView.UserInDeskList[realStationID].CurrentBulletMultiple.Money);

                if (lastBulletMultiple != Utils.Get<int>(dataResponse, "BulletMultiple"))
                {
                    BattleView.UserInDeskList[realStationID].UpdateGunKindID(realStationID, BattleView.UserInDeskList[realStationID].CurrentBulletMultiple.Money,
                                                                             BattleView.UserInDeskList[realStationID].CurrentGunKindID);
                }

            }

            int gunID = Utils.Get<int>(dataResponse, "GunID");
            var gunKind = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunID);

            // The local shot already exists as a bullet, so only the gold is updated; shots from
            // other seats are mirrored with their sign and spawned locally.
            if (realStationID == MySelfInfo.StationId)
            {
                MySelfInfo.Gold = totalGold;
                BattleView.UserUpdateGold(realStationID, totalGold);
            }
            else
            {
                float angle = Utils.Get<float>(dataResponse, "Angle");
                int bulletMultiple = Utils.Get<int>(dataResponse, "BulletMultiple");
                int lockedFishId = Utils.Get<int>(dataResponse, "LockedFishID");
                angle *= GetAngleView(realStationID);
                BattleView.UserShot(realStationID, angle, bulletMultiple, gunID, totalGold);
                BCBullet bcBullet = InstanceFire(realStationID, angle, bulletMultiple, lockedFishId, gunID, gunKind.GunRadius);
                AddBullet(bcBullet);
            }
        }

        private BCBullet InstanceFire(int stationId, float angle, int bulletMultiple, int lockFishId, int gunID, int gunRadius)
        {
            // The bullet is taken from the station's pool and placed at the station's muzzle, not
            // at the gun position used for aiming.
            Vector3 position = BattleView.GetBulletPosition(stationId);

            GameObject bulletGo = BCObjectPool.Api.GetBullet(stationId);
            bulletGo.transform.SetParent(BattleView.BulletContent, false);
            bulletGo.transform.localScale = Vector3.one;
            bulletGo.transform.position = position;
            bulletGo.SetActive(true);

            BCBullet bcBullet = bulletGo.GetComponent<BCBullet>();
            bcBullet.Angle = angle;
            bcBullet.BulletMultiple = bulletMultiple;
            bcBullet.LockedFishId = lockFishId;

            // Every bullet gets the net effect callback, but only the local player's bullets get
            // the catch callback, so only they lead to catch requests from this class.
            bcBullet.OnHitFishEffectAction = OnHitFishEffectAction;
            if (stationId == MySelfInfo.StationId)
            {
                bcBullet.OnHitFishAction = OnHitListFishAction;
            }
            bcBullet.Init(stationId, gunID, gunRadius);
            
            // The gun_shot sound plays for every bullet, from any seat.
            BCSound.Api.PlaySound("gun_shot");
            return bcBullet;
        }

        private void OnHitFishAction(int fishId, int bulletMultiple, int gunID)
        {
            // A single hit is wrapped into a one-item list for the configured catch sender.
            if (BCConfig.Api.GameBattleData.SendCatchFish != null)
            {
                BCConfig.Api.GameBattleData.SendCatchFish(new List<int>() {fishId}, bulletMultiple, gunID);
            }
            else
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
            }
        }

        private void OnHitListFishAction(List<int> listFishID, int bulletMultiple, int gunID)
        {
            // Forwards the hit list to the configured catch sender, or shows an error message when
            // none is configured.
            if (BCConfig.Api.GameBattleData.SendCatchFish != null)
            {
                BCConfig.Api.GameBattleData.SendCatchFish(listFishID, bulletMultiple, gunID);
            }
            else
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
            }
        }

        private void OnHitFishEffectAction(int stationID, Vector3 pos, int gunRadius, int bulletMultiple,int gunID)
        {
            // A pooled net is placed at the hit point with z 0, put last among its siblings, and
            // given OnHitListFishAction as its catch callback.
            GameObject netGo = BCObjectPool.Api.GetNet(stationID);
            netGo.transform.SetParent(BattleView.NetContent, false);
            netGo.transform.position = new Vector3(pos.x, pos.y);
            netGo.transform.localScale = Vector3.one;
            netGo.SetActive(true);
            netGo.transform.SetAsLastSibling();

            BCBulletHitFx bcBulletHit = netGo.GetComponent<BCBulletHitFx>();
            bcBulletHit.Init(stationID, gunRadius, bulletMultiple, gunID, OnHitListFishAction);
        }
        #endregion
        //USER FIRE END

        //SKILL START
        #region FIRE SKILL

        public void UserFireSkill(float angle, float posX, float posY, int gunID, int skillId)
        {
            // Sends the skill shot with the given angle and point, without GetAngleView mirroring.
            BCBattleService.Api.SendRequest("USER_FIRE_SKILL", "Angle", angle, "PosX", posX, "PosY", posY, "GunID", gunID, "SkillID", skillId);
        }

        public void SendSkillCatchFish(int skillId, int gunID, List<int> listFish)
        {
            // Registered fish in the list play a hit at once; the request carries the local seat's
            // current gun kind.
            foreach (int id in listFish)
            {
                if (FishManager.ContainsKey(id))
                {
                    FishManager[id].PlayBulletHit();
                }
            }

            BCBattleService.Api.SendRequest("USE_SKILL_CATCH_FISH", "GunID", BattleView.UserInDeskList[MySelfInfo.StationId].CurrentGunKindID, "SkillID", skillId, "ListFish", SUtils.ToListObject<int>(listFish));
        }

        public void SkillCatchFishResponse(Dictionary<string, object> dataResponse)
        {
            // Skill catches share the normal catch handling.
            CatchFishResponse(dataResponse);
        }
        #endregion
        //SKILL END

        #region Instance FX

        //FISH FX
        #region FISH FX

        private void InstanceFishFx(int stationId, long goldReward, BCFish fish, FISH_SIZE customMedalEffect = FISH_SIZE.NONE, FISH_SIZE customGoldEffect = FISH_SIZE.NONE)
        {
            // A negative station leaves gun and avatar positions at zero and skips the medal stage
            // below.
            Vector3 gunPos = Vector3.zero;
            Vector3 avatarPos = Vector3.zero;

            if (stationId >= 0)
            {
                gunPos = BattleView.GetGunPosition(stationId);
                avatarPos = BattleView.GetPlayerAvatarPosition(stationId);
            }

            Vector3 fishPos = fish.transform.position;
            bool isMine = stationId == MySelfInfo.StationId;

            var defaultFishSize = fish.FishSize;
            var fishConfig = BCCache.Api.DataConfig.FishWiki[fish.FishKind];

            // Custom sizes override the fish's own size separately for the medal and the gold
            // effect.
            FISH_SIZE medalEffect = defaultFishSize;
            if (customMedalEffect != FISH_SIZE.NONE)
            {
                medalEffect = customMedalEffect;
            }

            FISH_SIZE goldEffect = defaultFishSize;
            if (customGoldEffect != FISH_SIZE.NONE)
            {
                goldEffect = customGoldEffect;
            }


            //Medal Process
            if (stationId >= 0)
            switch ((FISH_MEDAL_TYPE)fishConfig.MedalType)
            {
                // For the local player, a large medal (medal_2, medal_3 or medal_boss in
                // EffectContent) shows when the cooldown has run out or this fish's default size
                // beats the last medal's; the reward then moves to the medal, so the gold effect
                // below shows 0. Otherwise, or for other seats, medal_boss appears at the seat
                // with the reward. Example: a cooldown of 3 and a last medal 1 s ago at the same
                // size give the seat medal.
                case FISH_MEDAL_TYPE.REGULAR_MEDAL:
                    switch (medalEffect)
                    {
                        case FISH_SIZE.BIG:
                            if (_medalEffectTime >= BCConfig.Api.M_MedalEffectTime || _medalEffectID < (int)defaultFishSize)
                            {
                                if (isMine)
                                {
                                    _medalEffectID = (int)defaultFishSize;
                                    _medalEffectTime = 0;
                                    long goldMedal = goldReward;
                                    goldReward = 0;
                                    BCObjectPool.Api.GetEffectAsync ("medal_2", delegate (GameObject medal2) {
                                        medal2.transform.SetParent (BattleView.EffectContent, false);
                                        medal2.SetActive (true);
                                        medal2.GetComponent<MedalFX> ().InitMedal (goldMedal, fish.FishKind, gunPos, fishConfig.ShareTime);
                                    });

                                }
                                else
                                {
                                    BCObjectPool.Api.GetEffectAsync ("medal_boss", delegate (GameObject medalboss) {
                                        medalboss.transform.SetParent (BattleView.UserInDeskList [stationId].MedalPosition, false);
                                        medalboss.SetActive (true);
                                        medalboss.GetComponent<MedalFX> ().InitMedal (goldReward, fish.FishKind, gunPos, 0f);
                                    });
                                }
                            }
                            else
                            {
                                BCObjectPool.Api.GetEffectAsync ("medal_boss", delegate (GameObject medalboss) {
                                    medalboss.transform.SetParent (BattleView.UserInDeskList [stationId].MedalPosition, false);
                                    medalboss.SetActive (true);
                                    medalboss.GetComponent<MedalFX> ().InitMedal (goldReward, fish.FishKind, gunPos, 0f);
                                });
                            }

                            break;
                        case FISH_SIZE.GOLD:
                            if (_medalEffectTime >= BCConfig.Api.M_MedalEffectTime || _medalEffectID < (int)defaultFishSize)
                            {
                                if (isMine)
                                {
                                    _medalEffectID = (int)defaultFishSize;
                                    _medalEffectTime = 0;
                                    long goldMedal = goldReward;
                                    goldReward = 0;
                                    BCObjectPool.Api.GetEffectAsync ("medal_3", delegate (GameObject medal3) {
                                        medal3.transform.SetParent (BattleView.EffectContent, false);
                                        medal3.SetActive (true);
                                        medal3.GetComponent<MedalFX> ().InitMedal (goldMedal, fish.FishKind, gunPos, fishConfig.ShareTime);
                                    });
                                }
                                else
                                {
                                    BCObjectPool.Api.GetEffectAsync ("medal_boss", delegate (GameObject medalboss) {
                                        medalboss.transform.SetParent (BattleView.UserInDeskList [stationId].MedalPosition, false);
                                        medalboss.SetActive (true);
                                        medalboss.GetComponent<MedalFX> ().InitMedal (goldReward, fish.FishKind, gunPos, 0f);
                                    });
                                }
                            }
                            else
                            {
                                BCObjectPool.Api.GetEffectAsync ("medal_boss", delegate (GameObject medalboss) {
                                    medalboss.transform.SetParent (BattleView.UserInDeskList [stationId].MedalPosition, false);
                                    medalboss.SetActive (true);
                                    medalboss.GetComponent<MedalFX> ().InitMedal (goldReward, fish.FishKind, gunPos, 0f);
                                });
                            }

                            break;
                        case FISH_SIZE.BOSS:
                            if (_medalEffectTime >= BCConfig.Api.M_MedalEffectTime || _medalEffectID < (int)defaultFishSize)
                            {
                                if (isMine)
                                {
                                    _medalEffectID = (int)defaultFishSize;
                                    _medalEffectTime = 0;
                                    long goldMedal = goldReward;
                                    goldReward = 0;
                                    BCObjectPool.Api.GetEffectAsync ("medal_boss", delegate (GameObject medalboss) {
                                        medalboss.transform.SetParent (BattleView.EffectContent, false);
                                        medalboss.SetActive (true);
                                        medalboss.GetComponent<MedalFX> ().InitMedal (goldMedal, fish.FishKind, gunPos, fishConfig.ShareTime);
                                    });
                                }
                                else
                                {
                                    BCObjectPool.Api.GetEffectAsync ("medal_boss", delegate (GameObject medalboss) {
                                        medalboss.transform.SetParent (BattleView.UserInDeskList [stationId].MedalPosition, false);
                                        medalboss.SetActive (true);
                                        medalboss.GetComponent<MedalFX> ().InitMedal (goldReward, fish.FishKind, gunPos, 0f);
                                    });
                                }
                            }
                            else
                            {
                                BCObjectPool.Api.GetEffectAsync ("medal_boss", delegate (GameObject medalboss) {
                                    medalboss.transform.SetParent (BattleView.UserInDeskList [stationId].MedalPosition, false);
                                    medalboss.SetActive (true);
                                    medalboss.GetComponent<MedalFX> ().InitMedal (goldReward, fish.FishKind, gunPos, 0f);
                                });
                            }

                            break;
                    }
                    break;
                // Undead boss medals always appear at the seat, with the share time only for the
                // local player, and the method returns before the gold effect.
                case FISH_MEDAL_TYPE.UNDEAD_BOSS_MEDAL:
                    BCObjectPool.Api.GetEffectAsync ("medal_boss", delegate (GameObject medalboss) {
                        medalboss.transform.SetParent (BattleView.UserInDeskList [stationId].MedalPosition, false);
                        medalboss.SetActive (true);
                        if (isMine)
                        {
                            medalboss.GetComponent<MedalFX> ().InitMedal (goldReward, fish.FishKind, gunPos, fishConfig.ShareTime);
                        }
                        else
                        {
                            medalboss.GetComponent<MedalFX> ().InitMedal (goldReward, fish.FishKind, gunPos, 0);
                        }

                    });
                    return;
            }

            //GoldEffect Process
            switch (goldEffect)
            {
                // The gold effect follows goldEffect; sizes without a case show none. The boss
                // effect receives false when gunPos is zero, which happens for station -1.
                case FISH_SIZE.SMALL:
                    BCObjectPool.Api.GetEffectAsync ("SmallFishFX", delegate (GameObject smallEffectGo) {
                        smallEffectGo.transform.SetParent (BattleView.EffectContent, false);
                        smallEffectGo.SetActive (true);
                        BCSmallFishFX bcSmallFish = smallEffectGo.GetComponent<BCSmallFishFX> ();
                        bcSmallFish.Init (fish.FishGoldEffect, goldReward, fishPos, gunPos);
                    });
                    break;
                case FISH_SIZE.MEDIUM:
                    BCObjectPool.Api.GetEffectAsync ("MediumFishFX", delegate (GameObject mediumEffectGo) {
                        mediumEffectGo.transform.SetParent (BattleView.EffectContent, false);
                        mediumEffectGo.SetActive (true);
                        BCMediumFishFX bcMediumFish = mediumEffectGo.GetComponent<BCMediumFishFX> ();
                        bcMediumFish.Init (goldReward, fishPos, gunPos);
                    });
                    break;
                case FISH_SIZE.BIG:
                    BCObjectPool.Api.GetEffectAsync ("BigFishFX", delegate (GameObject bigEffectGo) {
                        bigEffectGo.transform.SetParent (BattleView.EffectContent, false);
                        bigEffectGo.SetActive (true);
                        BCBigFishFX bcBigFish = bigEffectGo.GetComponent<BCBigFishFX> ();
                        bcBigFish.Init (goldReward, fishPos, gunPos, true, "+");
                    });
                    break;
                case FISH_SIZE.GOLD:
                    BCObjectPool.Api.GetEffectAsync ("GoldFishFX", delegate (GameObject goldEffectGo) {
                        goldEffectGo.transform.SetParent (BattleView.EffectContent, false);
                        goldEffectGo.SetActive (true);
                        BCGoldFishFX bcGoldFish = goldEffectGo.GetComponent<BCGoldFishFX> ();
                        bcGoldFish.Init (goldReward, fishPos, gunPos);
                    });
                    break;
                case FISH_SIZE.BOSS:
                    BCObjectPool.Api.GetEffectAsync ("BossFishFX", delegate (GameObject goldEffectGo) {
                        goldEffectGo.transform.SetParent (BattleView.EffectContent, false);
                        goldEffectGo.SetActive (true);
                        BCBossFishFX bcBossFish = goldEffectGo.GetComponent<BCBossFishFX> ();
                        if (gunPos != Vector3.zero)
                        {
                            bcBossFish.Init (goldReward, fishPos, gunPos, true);
                        }
                        else
                        {
                            bcBossFish.Init (goldReward, fishPos, gunPos, false);
                        }
                    });
                    break;
            }
        }

        private void InstanceBossAppearFx(int bossKind)
        {
            // The boss appear effect uses the boss's 2D asset name with "_gold" appended and is
            // destroyed after 6 s.
            BCObjectPool.Api.GetEffectAsync ("BossAppearFX2", delegate (GameObject effect) {
                BCBossAppearController controller = effect.GetComponent<BCBossAppearController>();
                string bossAsset2d = BCCache.Api.DataConfig.FishWiki[bossKind].Asset2D + "_gold";
                effect.transform.SetParent (BattleView.EffectContent.transform);
                effect.SetActive (true);
                controller.SetData(bossAsset2d);
                Destroy (effect, 6f);
            });
        }

        public void InstanceChangeGunFx(string fxName, int stationId, float delaytime = 0f)
        {
            // The effect is placed on the seat's gun and destroyed after delaytime; the default 0
            // removes it at the end of the frame.
            BCObjectPool.Api.GetEffectAsync (fxName, delegate (GameObject effect) {
                effect.transform.SetParent(BattleView.EffectContent);
                effect.transform.position = BattleView.UserInDeskList[stationId].Gun.GunObject.transform.position;
                effect.SetActive(true);
                Destroy(effect, delaytime);
            });

        }
        #endregion


        //GIFT & CHAT FX START
        #region GIFT & CHAT FX
        public void ShowChatBox(Dictionary<string, object> dic)
        {
            // The chat bubble is shown at the remapped seat.
            int chatID = Utils.Get<int>(dic, "id");
            int userId = Utils.Get<int>(dic, "UserID");
            int stationID = Utils.Get<int>(dic, "StationID");
            int stationRealId = GetStationView(stationID);
            BattleView.UserInDeskList[stationRealId].ShowChatMessage(chatID);
        }

        public void SendChat(System.Action<Dictionary<string, object>> onCompleteAction, int chatID)
        {
            // Wraps the caller's callback for the USER_CHAT reply.
            BCBattleService.Api.SendRequest((data) =>
            {
                onCompleteAction(data);
            }, "USER_CHAT", "id", chatID);
        }

        public void SendGiftEffect(Dictionary<string, object> dict)
        {
            int itemShopID = Utils.Get<int>(dict, "shop_id");
            int fromStationID = Utils.Get<int>(dict, "from");
            int toStationID =Utils.Get<int>(dict, "to");

            // Both seats are remapped, and the avatar positions are taken when the message
            // arrives, before the pooled effect is created.
            fromStationID = GetStationView(fromStationID);
            toStationID = GetStationView(toStationID);
            Vector3 startPos = BattleView.UserInDeskList[fromStationID].AvatarImage.transform.position;
            Vector3 targetPos = BattleView.UserInDeskList[toStationID].AvatarImage.transform.position;
            
            BCObjectPool.Api.GetEffectAsync ("GiftItemUserVisible", delegate (GameObject go) {
          
                go.transform.SetParent(BattleView.TopPriorityContent, false);
                go.SetActive(true);
                OtherUserGiftItemVisible visible = go.GetComponent<OtherUserGiftItemVisible>();
                visible.InitItem(itemShopID, fromStationID, toStationID,startPos, targetPos);
            });

            
        }
        #endregion

        #region CHANGE WING
        public void ShowChangeWingView()
        {
            // Opens the wing view through BattleView.
            BattleView.ShowChangeWingView();
        }

        public void SendChangeWing(int id)
        {
            // The active wing is not re-sent; a wing missing from WingActiveList shows a message
            // instead of a request.
            if (id == BCModel.Api.Player.InfoBase.Active_Wing)
            {
                return;
            }
            if (BCModel.Api.Player.InfoBase.WingActiveList.ContainsKey(id))
            {
                BCBattleService.Api.SendRequest("CHANGE_WING", "id", id);
            }
            else
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_NO_WING"));
            }
        }

        public void ChangeWingResponse(Dictionary<string, object> dic)
        {
            int userID = Utils.Get<int>(dic, "UserID");
            // The seat is found by user id on the view, so no remapping is needed; the player
            // model's active wing changes only for the local seat.
            int stationID = BattleView.GetStationIDBaseOnUserID(userID);
            int id = Utils.Get<int>(dic, "id");
            BattleView.UserInDeskList[stationID].ChangeUserWing(id);
            if (stationID == MySelfInfo.StationId)
            {
                BCModel.Api.Player.InfoBase.Active_Wing = id;
                BattleView.ChangeActiveWing(id);
            }
        }

        public void ChangeMyselfAvatar(string avatarId)
        {
            // Changes the avatar on the local seat only.
            BattleView.UserInDeskList[MySelfInfo.StationId].ChangeAvatar(avatarId);
        }

        #endregion

        #endregion

        #endregion

        #region PLAY SOUND

        private void PlaySoundBackground()
        {
            // Played on enable, when the last boss path leaves and after a fish clear.
            BCSound.Api.PlayMusic("bg_battle1");
        }

        #endregion

        //Equipment
        private void ItemExpValueNotify(Dictionary<string, object> data)
        {
            // can_buy arrives as an int and is converted to a bool.
            int id = Utils.Get<int>(data, "id");
            EQUIPMENT_TYPE type = (EQUIPMENT_TYPE) Utils.Get<int>(data, "type");
            bool canBuy = Utils.ToBool(Utils.Get<int>(data, "can_buy"));

            BCViewHelper.Api.PopupNotify.Show("EquipmentExpNotify", (go) =>
            {
                BCEquipmentExpNotifyView popup = go.GetComponent<BCEquipmentExpNotifyView>();
                popup.Init(id, type, canBuy);
                // When the popup asks for a reset, a gun goes back to the configured default
                // (model, seat, skill icon and server) and a wing goes back to id 0; the gun is
                // left as it is when no default gun exists.
                popup.OnResetDefaultEquiment = (int equimentId, int equipmentType) =>
                {
                    switch ( (EQUIPMENT_TYPE)equipmentType)
                    {
                        case EQUIPMENT_TYPE.GUN:
                            GunKindInfo gunkind = BCCache.Api.DataConfig.Skins.GetGunBaseDefault();
                            if (gunkind != null)
                            {
                                BCModel.Api.Player.InfoBase.Active_GunGroup = gunkind.GroupID;
                                BCModel.Api.Player.InfoBase.Active_Gun = gunkind.ID;
                                GunID = gunkind.ID;
                                GunGroupID = gunkind.GroupID;
                                ChangeMyselfGunInGame(gunkind.ID, gunkind.BulletMultiple[0].Money);
                                SendChangeGunIngame(gunkind.ID);
                            }
                            break;
                        case EQUIPMENT_TYPE.WING:
                            BCModel.Api.Player.InfoBase.Active_Wing = 0;
                            BattleView.UserInDeskList[MySelfInfo
                                .StationId].ChangeUserWing(0);
                            break;
                    }
                };
            }, true);
        }
        
        // FISH GAME START
        #region Fish Game
        public void FishGameStart(Action<Dictionary<string, object>> onCompleteAction, int fishID, int fishGameID, long currentGold)
        {
            // Forwards the fish game start to the battle service.
            BCBattleService.Api.SendFishGameStart(onCompleteAction, fishID, fishGameID, currentGold);
        }

        public void FishGamePlay(Action<Dictionary<string, object>> onCompleteAction, int oneTwoThreeID, long currentGold)
        {
            // Forwards a fish game round to the battle service.
            BCBattleService.Api.SendFishGamePlay(onCompleteAction, oneTwoThreeID, currentGold);
        }

        public void FishGameQuit(Action<Dictionary<string, object>> onCompleteAction, long currentGold)
        {
            // Forwards the fish game quit to the battle service.
            BCBattleService.Api.SendFishGameQuit(onCompleteAction, currentGold);
        }

        #endregion
        // FISH GAME END

        //SKILL MECHANICS
        #region SKILL MECHANICS

        public void SendChangeGunIngame(int gunID)
        {
            // The energy value in the server's reply to the gun change updates the skill energy.
            BCBattleService.Api.SendChangeGunIngame((dataResponse) =>
            {
                DebugX.Log("dataResponse: " + dataResponse);
                int energy = Utils.Get<int>(dataResponse, "energy");

                SkillController.Api.UpdateUserSkillEnergy(energy);
            }, gunID);
        }
        #endregion
    }
}
