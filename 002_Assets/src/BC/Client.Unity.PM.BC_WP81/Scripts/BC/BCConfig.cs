/*
 * Keeps the client's global settings in one lazily created shared instance reached through Api:
 * service addresses, feature switches, timings, gameplay limits and the current game and lobby
 * state. Two effect stacks track gun stats. Speed sources add into a multiplier that sets the
 * bullet delay, and bounce sources add to a base bounce count. Each result is clamped and
 * recomputed on every add or remove. State predicates and CheckBlockFromAllBattleAndMinigame gate
 * lobby actions while a combat mode is active, and static helpers join account fields into
 * encrypted payment-link parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using Studio.BC;
namespace Studio.BC
{
    public class BCConfig
    {
        public bool IsShowChangeLanguage = false;
        public string M_VersionCode = "1.0";
        public string M_gameOS = "android";
        public string M_gameVersion = "999";
        public string M_Language;
        public EnumConfigType ServiceConfig;
        public string ServiceConfigURL;
        public string ServiceConfigURL_Release;

        public bool IsEmulator;
        public GAME_STATE GameState;
        public GAME_STATE LobbyState;
        /// <summary>
        /// Created on first read of GameBattleData, so that property never returns null.
        /// </summary>
        BattleData _gameBattleData = null;
        public bool IsDebug = false;
        public string WebUrl = "http://service.example:8531/Service/Services.aspx";
        public string DataConfigUrl;
        public bool isEncryptWebMessage = false;
        public ServiceConfigData ServiceConfigData;
        public bool isShowPuzzleCardButton;
        public bool isShowTreasureWheelButton;
        public string FBUploadURL = "http://service.example:8010/Upload.aspx";
        public EnumResourceConfigType ResourceConfigType;
        public bool HasStreamingAsset = false;
        public string WebGLStreamingAssetUrl = "http://service.example:8019/GameClient/WebGL/StreamingAssets";
        public string FacebookFanpageUrl;
        public bool IsShowSignUp;
        public bool IsShowIap;
        public bool IsShowLoginFacebook;
        public bool IsShowQuickPlay;
        public bool IsReview = false;
        public bool IsPreloadPrefabs = false;
        public bool IsShowGemIAP = false;
        public bool IsShowGoldIAP = false;
        public bool isShowWebIap;
        public string EGTUrl;
        public bool IsShowEventTutorial = false;
        public bool isShowRandomTutorial = false;
        public bool isFixScreenSize;
        public int AdCountDown;
        public int TotalAdViewToday;
        public long GoldAddViewAd;
        public int CurrencyViewAd;
        public long MaxGoldAds;
        public int UpdateInfoSuiteID = 0;
        public int LinkFacebookSuiteID = 0;
        public string ConditionAndAgreementUrl;
        /// <summary>
        /// Static, so it survives Clear and is shared by every instance. It is the first field of
        /// both the gem and EGT parameter strings.
        /// </summary>
        public static int GameId = 0;
        /// <summary>
        /// HasOpenGem and OpenGemUrl use this as the base address that the encrypted ?param= query
        /// is appended to. When it is null or empty, the gem page is unavailable.
        /// </summary>
        public static string errorKey;
        public static bool isDisableOneSignal;
        public static string NotificationAppId;
        public static string NotificationProjectNumber;
        public List<string> DynamicImageTitles;
        public float M_LoadingTimeout = 30;
        public FishData M_FishData;
        public FishPathData M_FishPathData;
        public Dictionary<string, string> FirstLocalize = null;
        
        public GameObject[] M_BulletData;
        public GameObject[] M_NetData;
        public SkinDemoData M_SkinDemoData;
        public UserGiftPosition M_UserGiftPosition;
        public LanguageData M_LanguageData;
        public int M_ChallengeQuickBuyNumber;
        public int RequestTimeOut = 10;
        public int RequestTimeOutGame = 100;
        public bool IsAutoLogin = true;

        public bool M_ShowFps = true;
        public string MGName = "0-AssetBundles/Resources/";
        public string PMName = "pm";
        public float M_ScalePath = 110;
        public int M_BattleIdleTime = 60;
        public int M_BattleIdleTimeWarning = 15;
        public float M_MedalEffectTime = 3;
        public float M_DelayUserTaskButtonClick = .35f;
        public string[] FBPermissions = new string[] { "public_profile", "email", "user_friends" };
        public int MaxBuyQuantity = 100;
        public int MaxChatMessageLength = 100;
        public int MaxChatMessage = 50;
        public float M_BroadcastSpeed = 100f;
        public int M_BroadcastMessageLoop = 1;
        public int Max_item_mail_receive_all = 3;
        public float AFKKickThreshHold = 300f;
        public float M_BulletHitFxTime = 0.75f;
        public float M_BulletHitFXCatchFishTime = 0.1f;
        public float M_BulletSpeed = 1400f;
        public float M_TimeDelayCheckHit = 0.5f;
        public float M_TimeFishHitEffect = 0.3f;
        public float M_TimeDelaySkill = 1.0f;
        public int M_MaxSkillCardPurchase = 100;
        public int M_WaterDeep = 2500;
        public int MinAngleGun = 10;
        public int MaxAngleGun = 190;
        public float RandomTutorialDelayTime = 10f;
        public float RandomTutorialDurationTime = 5f;
        public int RandomTutorialMaxTime = 3;

        /// <summary>
        /// Bullet delay with no speed effects active. M_BulletDelay is this value divided by
        /// M_BulletDelay_Multiple, then clamped to MIN_BULLET_DELAY..MAX_BULLET_DELAY (0.1 to 0.5).
        /// </summary>
        public const float M_BulletDelay_Origin = 0.2f;
        /// <summary>
        /// Kept equal to 1 plus the sum of the ListSpeedEffect values by the add, remove and reset
        /// methods.
        /// </summary>
        public float M_BulletDelay_Multiple = 1f;
        public float M_BulletDelay = 0.2f;
        float MAX_BULLET_DELAY = 0.5f;
        float MIN_BULLET_DELAY = 0.1f;
        Dictionary<EnumGunSpeedSource, float> _listSpeedEffect = null;
        /// <summary>
        /// Created on first access, so callers never see null. It holds one value per source, so a
        /// source can be replaced or withdrawn without touching the others.
        /// </summary>
        public Dictionary<EnumGunSpeedSource, float> ListSpeedEffect
        {
            get
            {
                if (_listSpeedEffect == null)
                    _listSpeedEffect = new Dictionary<EnumGunSpeedSource, float>();
                return _listSpeedEffect;
            }
        }
        /// <summary>
        /// Adds or replaces one source's speed contribution; replacing first subtracts the old
        /// value, so each source counts once. Example from reset: adding 0.5 gives multiple 1.5 and
        /// delay 0.2/1.5 ≈ 0.133. Adding 1.0 from a second source gives 2.5 and 0.08, which is
        /// clamped up to 0.1. Replacing the first with 0.2 gives 2.2 and about 0.091, still 0.1.
        /// </summary>
        public void AddGunBulletSpeed(EnumGunSpeedSource sourceID, float speed)
        {
            if (ListSpeedEffect.ContainsKey(sourceID))
            {
                M_BulletDelay_Multiple -= ListSpeedEffect[sourceID];
                ListSpeedEffect[sourceID] = speed;
                M_BulletDelay_Multiple += speed;
            }
            else
            {
                ListSpeedEffect.Add(sourceID, speed);
                M_BulletDelay_Multiple += speed;
            }
            // A multiple of zero makes the float division yield infinity, which the upper clamp
            // turns into 0.5. A negative multiple yields a negative delay, which the lower clamp
            // raises to 0.1.
            M_BulletDelay = M_BulletDelay_Origin * (1.0f / M_BulletDelay_Multiple);
            if (M_BulletDelay > MAX_BULLET_DELAY)
                M_BulletDelay = MAX_BULLET_DELAY;
            if (M_BulletDelay < MIN_BULLET_DELAY)
                M_BulletDelay = MIN_BULLET_DELAY;
        }

        /// <summary>
        /// Withdraws one source and recomputes the clamped delay; an unknown source changes
        /// nothing. The entry is removed only after its value has been read and subtracted.
        /// </summary>
        public void RemoveGunBulletSpeed(EnumGunSpeedSource sourceID)
        {
            if (ListSpeedEffect.ContainsKey(sourceID))
            {
                float speed = ListSpeedEffect[sourceID];
                M_BulletDelay_Multiple -= speed;
                M_BulletDelay = M_BulletDelay_Origin * (1.0f / M_BulletDelay_Multiple);
                if (M_BulletDelay > MAX_BULLET_DELAY)
                    M_BulletDelay = MAX_BULLET_DELAY;
                if (M_BulletDelay < MIN_BULLET_DELAY)
                    M_BulletDelay = MIN_BULLET_DELAY;
                ListSpeedEffect.Remove(sourceID);
            }
        }

        public void ResetGunBulletDelay()
        {
            ListSpeedEffect.Clear();
            M_BulletDelay_Multiple = 1f;
            M_BulletDelay = M_BulletDelay_Origin;
        }

        int MAX_BULLET_BOUNCE = 10;
        int MIN_BULLET_BOUNCE = 1;
        /// <summary>
        /// Base count that the source total is added to; it is not clamped on its own.
        /// </summary>
        public int M_BulletBounce_Origin = 0;
        public int M_BulletBounce = 0;
        int M_BulletBounce_Total = 0;
        Dictionary<EnumGunBounceSource, int> _listBounceEffect = null;        
        public Dictionary<EnumGunBounceSource, int> ListBounceEffect
        {
            get
            {
                if (_listBounceEffect == null)
                    _listBounceEffect = new Dictionary<EnumGunBounceSource, int>();
                return _listBounceEffect;
            }
        }
        /// <summary>
        /// Adds or replaces one source's bounce count, then sets M_BulletBounce to origin plus
        /// total, clamped to 1..10. Example with origin 0: source A at 3 gives 3; source B at 9
        /// gives 12, clamped to 10; replacing A with 0 gives 9. Because of the lower clamp, any add
        /// yields at least 1.
        /// </summary>
        public void AddGunBulletBounce(EnumGunBounceSource sourceID, int bounce)
        {
            if (ListBounceEffect.ContainsKey(sourceID))
            {
                M_BulletBounce_Total -= ListBounceEffect[sourceID];
                ListBounceEffect[sourceID] = bounce;
                M_BulletBounce_Total += bounce;
            }
            else
            {
                ListBounceEffect.Add(sourceID, bounce);
                M_BulletBounce_Total += bounce;
            }
            M_BulletBounce = M_BulletBounce_Origin + M_BulletBounce_Total;
            if (M_BulletBounce > MAX_BULLET_BOUNCE)
                M_BulletBounce = MAX_BULLET_BOUNCE;
            if (M_BulletBounce < MIN_BULLET_BOUNCE)
                M_BulletBounce = MIN_BULLET_BOUNCE;
        }

        /// <summary>
        /// Subtracts one source and recomputes the bounce. The upper clamp always applies, but the
        /// lower one applies only when more than one source was registered before this removal. So
        /// removing the last source with origin 0 leaves M_BulletBounce at 0.
        /// </summary>
        public void RemoveGunBulletBounce(EnumGunBounceSource sourceID)
        {
            if (ListBounceEffect.ContainsKey(sourceID))
            {
                int bounce = ListBounceEffect[sourceID];
                M_BulletBounce_Total -= bounce;
                M_BulletBounce = M_BulletBounce_Origin + M_BulletBounce_Total;
                if (M_BulletBounce > MAX_BULLET_BOUNCE)
                    M_BulletBounce = MAX_BULLET_BOUNCE;
                if (M_BulletBounce < MIN_BULLET_BOUNCE && ListBounceEffect.Count > 1)
                    M_BulletBounce = MIN_BULLET_BOUNCE;
                ListBounceEffect.Remove(sourceID);
            }
        }

        /// <summary>
        /// Drops all bounce sources and sets M_BulletBounce straight to the origin without
        /// clamping, so with the default origin it becomes 0.
        /// </summary>
        public void ResetGunBulletBounce()
        {
            ListBounceEffect.Clear();
            M_BulletBounce_Total = 0;
            M_BulletBounce = M_BulletBounce_Origin;
        }

        private static BCConfig _api = null;

        /// <summary>
        /// Created on first read. After Clear, the next read builds a fresh instance with default
        /// field values, while references already held keep the old one.
        /// </summary>
        public static BCConfig Api
        {
            get
            {
                return _api ?? (_api = new BCConfig());
            }
        }

        public void Clear()
        {
            _api = null;
        }

        public BattleData GameBattleData
        {
            get
            {
                if (_gameBattleData == null)
                    _gameBattleData = new BattleData();
                return _gameBattleData;
            }
        }

        /// <summary>
        /// True for the four combat modes; NonBattleGameState is the same set without BATTLE. Both
        /// read GameState, whereas AllBattleLobbyState reads LobbyState.
        /// </summary>
        public bool AllBattleGameState()
        {
            return GameState == GAME_STATE.BATTLE || GameState == GAME_STATE.CHALLENGE || GameState == GAME_STATE.TOURNAMENT || GameState == GAME_STATE.PK;
        }

        public bool BattleGameState()
        {
            return GameState == GAME_STATE.BATTLE;
        }

        public bool NonBattleGameState()
        {
            return GameState == GAME_STATE.CHALLENGE || GameState == GAME_STATE.TOURNAMENT || GameState == GAME_STATE.PK;
        }

        public bool ChallengeGameState()
        {
            return GameState == GAME_STATE.CHALLENGE;
        }

        public bool TournamentGameState()
        {
            return GameState == GAME_STATE.TOURNAMENT;
        }

        public bool PKGameState()
        {
            return GameState == GAME_STATE.PK;
        }

        public bool DemoGameState()
        {
            return GameState == GAME_STATE.DEMO;
        }

        public bool LobbyGameState()
        {
            return GameState == GAME_STATE.LOBBY;
        }
        public bool AllBattleLobbyState()
        {
            return LobbyState == GAME_STATE.BATTLE || LobbyState == GAME_STATE.CHALLENGE || LobbyState == GAME_STATE.TOURNAMENT || LobbyState == GAME_STATE.PK;
        }

        /// <summary>
        /// Runs onPassBlock unless the lobby is in a combat mode. With PassIfSameState set, a
        /// LobbyState equal to currentState passes even in combat. Otherwise, a combat LobbyState
        /// shows a localized message keyed from the state name, such as ID_GUI_BATTLE_BLOCK_PK, and
        /// the callback is not run. The switch lists exactly the four states AllBattleLobbyState
        /// accepts, so every blocked case shows a message.
        /// </summary>
        public void CheckBlockFromAllBattleAndMinigame(GAME_STATE currentState, System.Action onPassBlock, bool PassIfSameState = false)
        {
            if (LobbyState == currentState && PassIfSameState)
            {
                onPassBlock.Invoke();
                return;
            }
            if (AllBattleLobbyState())
            {
                switch (LobbyState)
                {
                    case GAME_STATE.BATTLE:
                    case GAME_STATE.CHALLENGE:
                    case GAME_STATE.TOURNAMENT:
                    case GAME_STATE.PK:
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_BATTLE_BLOCK_" + LobbyState.ToString()));
                        break;
                }
                return;
            }
            onPassBlock.Invoke();
        }

        public static bool HasOpenGem()
        {
            return !string.IsNullOrEmpty(errorKey);
        }

        /// <summary>
        /// Opens errorKey with the caller's string, encrypted by Utils.SimpleEncryptDecrypt, as the
        /// param value. Without a base address, it shows the payment maintenance message instead.
        /// </summary>
        public static void OpenGemUrl(string param)
        {
            if (HasOpenGem())
            {
                Utils.OpenURL(errorKey + "?param=" + Utils.SimpleEncryptDecrypt.Encrypt(param));
            }
            else
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_MESSAGE_MAINTAIN_PAYMENT"));
            }
        }

        /// <summary>
        /// Returns only the encrypted GetGemParams string of the shared instance, with no base
        /// address in front.
        /// </summary>
        public static string GetGemUrl()
        {
            string param = Api.GetGemParams();
            string encryptParam = Utils.SimpleEncryptDecrypt.Encrypt(param);

            return encryptParam;
        }

        /// <summary>
        /// Same flow as OpenGemUrl, but based on the shared instance's EGTUrl field.
        /// </summary>
        public static void OpenEGTUrl(string param)
        {
            if (!string.IsNullOrEmpty(Api.EGTUrl))
            {
                Utils.OpenURL(Api.EGTUrl + "?param=" + Utils.SimpleEncryptDecrypt.Encrypt(param));
            }
            else
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_MESSAGE_MAINTAIN_PAYMENT"));
            }
        }

        /// <summary>
        /// Builds the same link OpenEGTUrl would open, or returns an empty string when EGTUrl is
        /// unset.
        /// </summary>
        public static string GetEGTUrl(string param)
        {
            if (!string.IsNullOrEmpty(Api.EGTUrl))
            {
                return Api.EGTUrl + "?param=" + Utils.SimpleEncryptDecrypt.Encrypt(param);
            }
            return string.Empty;
        }

        /// <summary>
        /// On the first call, fills FirstLocalize with four loading-screen texts: Vietnamese when
        /// M_Language is "vn", English otherwise. It keeps them, so a later language change has no
        /// effect unless FirstLocalize is set back to null. Unknown ids come back unchanged, so
        /// callers always get a displayable string.
        /// </summary>
        public string GetFirstLocalize(string id)
        {
            if (FirstLocalize == null)
            {
                FirstLocalize = new Dictionary<string, string>();
                if (M_Language == "vn")
                {
                    FirstLocalize.Add("ID_GUI_UPDATING_DATA", "Đang cập nhật dữ liệu về máy");
                    FirstLocalize.Add("ID_GUI_EXCUTING_DATA", "Đang xử lý dữ liệu");
                    FirstLocalize.Add("ID_GUI_DOWNLOADING_DATA", "Đang tải dữ liệu về máy");
                    FirstLocalize.Add("ID_GUI_INITING_DATA", "Khởi tạo dữ liệu");
                }
                else
                {
                    FirstLocalize.Add("ID_GUI_UPDATING_DATA", "Updating Data...");
                    FirstLocalize.Add("ID_GUI_EXCUTING_DATA", "Working On Data...");
                    FirstLocalize.Add("ID_GUI_DOWNLOADING_DATA", "Downloading Data...");
                    FirstLocalize.Add("ID_GUI_INITING_DATA", "Initializing...");
                }
            }

            // Runs on every call, replacing DynamicImageTitles with a new list of fixed names each
            // time.
            DynamicImageTitles = new List<string>();
            DynamicImageTitles.Add("tt_cap1_1");
            DynamicImageTitles.Add("tt_cap1_2");
            DynamicImageTitles.Add("tt_cap1_3");
            DynamicImageTitles.Add("tt_cap1_4");
            DynamicImageTitles.Add("tt_cap1_5");
            DynamicImageTitles.Add("tt_cap2_1");
            DynamicImageTitles.Add("tt_cap2_2");
            DynamicImageTitles.Add("tt_cap2_3");
            DynamicImageTitles.Add("tt_cap2_4");
            DynamicImageTitles.Add("tt_cap2_5");
            DynamicImageTitles.Add("tt_cap2_6");
            DynamicImageTitles.Add("tt_cap3_1");
            DynamicImageTitles.Add("tt_cap3_2");
            DynamicImageTitles.Add("tt_cap3_3");
            DynamicImageTitles.Add("tt_cap3_4");
            DynamicImageTitles.Add("tt_cap3_5");
            DynamicImageTitles.Add("the_doi_ten");



            if (FirstLocalize.ContainsKey(id))
            {
                return FirstLocalize[id];
            }
            return id;
        }

        /// <summary>
        /// Joins game id, current server id, user id, OS, game version, login token and two device
        /// fields with underscores, then URL-escapes the whole string. BCModel.Api.AccountInfo and
        /// its CurrentServer must be set before this is called.
        /// </summary>
        public string GetGemParams()
        {
            string ipdevice = string.Empty;
            string mac = string.Empty;

            string param = GameId + "_" +
                BCModel.Api.AccountInfo.CurrentServer.Id + "_" +
                BCModel.Api.AccountInfo.UserId + "_" +
                Utils.GetGameOS() + "_" +
                M_gameVersion + "_" +
                BCModel.Api.AccountInfo.LoginToken + "_" +
                ipdevice + "_" +
                mac;

            return WWW.EscapeURL(param);
        }

        /// <summary>
        /// Same fields and order as GetGemParams, with the numeric value of type appended as the
        /// last field.
        /// </summary>
        public string GetEGTParams(EGTOpenType type)
        {
            string ipdevice = string.Empty;
            string mac = string.Empty;

            string param = GameId + "_" +
                BCModel.Api.AccountInfo.CurrentServer.Id + "_" +
                BCModel.Api.AccountInfo.UserId + "_" +
                Utils.GetGameOS() + "_" +
                M_gameVersion + "_" +
                BCModel.Api.AccountInfo.LoginToken + "_" +
                ipdevice + "_" +
                mac + "_" +
                (int)type;

            return WWW.EscapeURL(param);
        }
    }
}
