/*
 * Routes server pushes, web-service replies and disconnects into the player model and the UI, and
 * opens feature popups after fetching the data they need. One lazily created instance, reached
 * through Api, owns all of this. Init must run first, because it hands this object's four
 * callbacks to BCGameService. After that, OnServerResponse dispatches on the command name: it
 * updates BCModel state and then fires the public Action hooks that other screens subscribe to.
 * Most Show methods follow one pattern: show loading, request data through BCGameService, build a
 * model from the reply dictionary, open a popup, then hide loading inside the callback. Login
 * credentials are written to ObscuredPrefs after a successful login and removed on logout or on a
 * login error.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X.Util;
using Studio.Socket;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// A MonoBehaviour so that it can live on a persistent GameObject, but it is used as a plain
    /// singleton service rather than placed in a scene.
    /// </summary>
    public class BCGameController : MonoBehaviour
    {
        /// <summary>
        /// Only the Api getter assigns this field, so a BCGameController added to a scene by hand
        /// is never returned by Api.
        /// </summary>
        private static BCGameController _api = null;
        /// <summary>
        /// On first access this creates a GameObject named _BCGameController, adds this component
        /// and marks it DontDestroyOnLoad. The same instance and its subscriber lists therefore
        /// survive every scene change.
        /// </summary>
        public static BCGameController Api
        {
            get
            {
                if (_api == null)
                {
                    GameObject newObj = new GameObject("_BCGameController");
                    _api = newObj.AddComponent<BCGameController>();
                    DontDestroyOnLoad(newObj);
                }
                return _api;
            }
        }

        /// <summary>
        /// Subscriber hooks fired from OnServerResponse. Each is invoked only after BCModel has
        /// been updated for that command, so handlers can read the new values straight from the
        /// model. Each hook is null-checked, so having no subscribers is fine.
        /// </summary>
        public Action<List<MailItemData>> OnUpdateNewMail;
        public Action OnUpdateUserResources;
        public Action<Dictionary<string, object>> OnUpdateDemoResources;
        public Action<Dictionary<string, object>> OnUpdateBattleResources;
        public Action<int> OnNotifyEnterChallengeBattle;
        public Action OnUpdateInventory;
        public Action<Dictionary<string, object>> OnUpdateNotifyData;
        /// <summary>
        /// Static, so it is shared by every instance. It turns true only when the server confirms
        /// push registration; if registration fails, a later call to InitPushNotification tries
        /// again.
        /// </summary>
        static bool isInitPushNotification = false;

        /// <summary>
        /// The guards run in order: already registered, OneSignal disabled in config, missing app
        /// id (which also logs an error). Any exception from the OneSignal setup is logged and
        /// swallowed, so a push failure never stops the rest of Init.
        /// </summary>
        public void InitPushNotification()
        {
            try
            {
                if (isInitPushNotification)
                {
                    return;
                }
                else if (BCConfig.isDisableOneSignal)
                {
                    return;
                }
                else if (string.IsNullOrEmpty(BCConfig.NotificationAppId))
                {
                    DebugX.LogError("one-signal -> Push Notification not found AppId or PrpjectNumber");

                    return;
                }

                // OneSignal's builder is configured to show incoming notifications as system
                // notifications even while the app is in focus. Both handlers attached here have
                // empty bodies.
                OneSignal.StartInit(BCConfig.NotificationAppId)
                    .HandleNotificationOpened(HandleNotificationOpened)
                    .HandleNotificationReceived(HandleNotificationReceived)
                    .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification)
                    .EndInit();

                // Runs straight after EndInit; the device ids arrive later through the OneSignal
                // callback, not during this call.
                RegisterPushNotificationToServer();
            }
            catch (Exception ex)
            {
                DebugX.LogError("one-signal -> InitPushNotification error:" + ex.Message);
            }
        }

        /// <summary>
        /// Required by HandleNotificationReceived in the builder chain; it currently ignores the
        /// notification.
        /// </summary>
        private void HandleNotificationReceived(OSNotification notification)
        {
        }
        /// <summary>
        /// Required by HandleNotificationOpened in the builder chain; it currently ignores the open
        /// result.
        /// </summary>
        private void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
        }

        void RegisterPushNotificationToServer()
        {
            try
            {
                // OneSignal passes playerId and pushToken to this lambda. AccountInfo.UserId is
                // read at callback time, not when the callback is registered. The lambda has its
                // own try/catch, because an exception in it is raised from OneSignal's call and
                // would not reach the outer catch.
                OneSignal.IdsAvailableCallback callback = (playerId, pushToken) =>
                {
                    try
                    {
                        BCGameService.Api.RegisterPushNotification(OnRegisterPushNotificationComplete, BCModel.Api.AccountInfo.UserId, playerId, pushToken);
                    }
                    catch (Exception ex)
                    {
                        DebugX.LogError("one-signal -> call ws RegisterPushNotification error:" + ex.Message);
                    }
                };
                OneSignal.IdsAvailable(callback);
            }
            catch (Exception ex)
            {
                DebugX.LogError("one-signal -> RegisterPushNotificationToServer error:" + ex.Message);
            }
        }

        /// <summary>
        /// The reply's contents are not inspected; any completed call marks push registration as
        /// done.
        /// </summary>
        void OnRegisterPushNotificationComplete(Dictionary<string, object> val)
        {
            isInitPushNotification = true;
        }

        void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
        {
        }

        public bool IsTest = false;

        public bool IsInit = false;
        /// <summary>
        /// IsInit is set before any step runs, so it reads true even if a later step throws. The
        /// order matters: BCGameService must receive its callbacks before CheckFirstOpen or any
        /// server traffic. Push setup, dynamic links, sound and the additive preload of the BC2D
        /// scene follow.
        /// </summary>
        public void Init()
        {
            IsInit = true;
            // The listener list may already exist if AddServerResponseListener ran before Init; in
            // that case it is kept with its entries rather than replaced.
            if (_listServerResponsesListener == null)
            {
                _listServerResponsesListener = new List<ISServerResponse>();
            }

            BCFacebook.Api.Init();

            // OnServerResponse and OnServerDisconnect handle the socket side; OnWebResponse and
            // OnWebserviceError handle web-service calls such as LOGIN and REGISTER.
            BCGameService.Api.Init(OnServerResponse, OnServerDisconnect, OnWebResponse, OnWebserviceError);
            BCGameService.Api.CheckFirstOpen();

            InitPushNotification();

            FirebaseDynamicLinks.Api.Init();

            //Sound
            BCSound.Api.SetKey("banca68");

            //Preload BC2D scene
            BCViewHelper.LoadSceneAdditive("BC2D");
        }

        /// <summary>
        /// Registered ISServerResponse components, with no duplicates. It is created lazily by Init
        /// or by the first add.
        /// </summary>
        List<ISServerResponse> _listServerResponsesListener;
        /// <summary>
        /// Contains prevents adding the same component twice. If the list is still null, it is
        /// created here, so callers may register before Init.
        /// </summary>
        public void AddServerResponseListener(ISServerResponse component)
        {
            if (_listServerResponsesListener != null)
            {
                if (!_listServerResponsesListener.Contains(component))
                {
                    _listServerResponsesListener.Add(component);
                }
            }
            else
            {
                _listServerResponsesListener = new List<ISServerResponse>();
                _listServerResponsesListener.Add(component);
            }
        }

        /// <summary>
        /// Does nothing if the list was never created or the component is not in it.
        /// </summary>
        public void RemoveServerResponseListener(ISServerResponse component)
        {
            if (_listServerResponsesListener != null)
            {
                _listServerResponsesListener.Remove(component);
            }
        }

        /// <summary>
        /// Assigned in the Central screen's load callback after GET_USER_INFO. Until that callback
        /// has run it is null, which is why ShowCardPuzzle checks it.
        /// </summary>
        public BCCentralView CentralView;

        /// <summary>
        /// Ensures SendChangeLanguage goes out only on the first GET_USER_INFO during this
        /// instance's life. Logout does not reset it, so a second login in the same session skips
        /// the language send.
        /// </summary>
        bool _isFirstLoginDone = false;
        /// <summary>
        /// Writes three ObscuredPrefs entries. "login" holds the name, password and login type as
        /// an int. "lastLogin" holds only the name and password. "facebook" holds the token and its
        /// expiry, and is written only for Facebook logins. ObscuredPrefs.Save at the end flushes
        /// them together.
        /// </summary>
        public void SaveLogin()
        {
            var loginInfo = new Dictionary<string, object>();
            loginInfo.Add("login_name", BCModel.Api.AccountInfo.BaseUserName);
            loginInfo.Add("login_pass", BCModel.Api.AccountInfo.BasePassword);
            loginInfo.Add("login_type", ((int)BCModel.Api.AccountInfo.UserLoginType));

            if (BCModel.Api.AccountInfo.UserLoginType == EnumUserType.Facebook)
            {
                Dictionary<string,object> facebookInfo = new Dictionary<string, object>();
                facebookInfo.Add("fbToken", BCModel.Api.AccountInfo.FBAccessToken);
                // The expiry is stored through ToString, so any code reading it back must parse
                // that string form.
                facebookInfo.Add("fbTokenExpiration", BCModel.Api.AccountInfo.FBTokenExpiredTime.ToString());
                ObscuredPrefs.SetString("facebook", Utils.DictionaryToJson(facebookInfo));
            }

            var lastLogin = new Dictionary<string, object>();
            lastLogin.Add("login_name", BCModel.Api.AccountInfo.BaseUserName);
            lastLogin.Add("login_pass", BCModel.Api.AccountInfo.BasePassword);
            // Kept separately from "login" because ClearLogin deletes "login" but not "lastLogin".
            // The last used name and password therefore survive a logout.
            ObscuredPrefs.SetString("lastLogin", Utils.DictionaryToJson(lastLogin));

            ObscuredPrefs.SetString("login", Utils.DictionaryToJson(loginInfo));
            ObscuredPrefs.Save();
        }

        /// <summary>
        /// Deletes only "login" and "wp_autologin", leaving "lastLogin" and "facebook" in place,
        /// and blanks the in-memory name and password so SaveLogin cannot write them back by
        /// accident.
        /// </summary>
        public void ClearLogin()
        {
            ObscuredPrefs.DeleteKey("login");
            ObscuredPrefs.DeleteKey("wp_autologin");
            BCModel.Api.AccountInfo.BaseUserName = string.Empty;
            BCModel.Api.AccountInfo.BasePassword = string.Empty;
        }

        /// <summary>
        /// Central dispatcher for socket commands. A non-zero "ec" sends every command except
        /// CARD_PUZZLE_SHOW to OnServerError and stops there; CARD_PUZZLE_SHOW reads its own error
        /// codes below. Commands not listed in the switch pass through with no effect.
        /// </summary>
        void OnServerResponse(string cmd, Dictionary<string, object> data, Action<Dictionary<string, object>> onCallComplete)
        {
            int ec = data.Get<int>("ec", true);
            if (ec != 0 && cmd != "CARD_PUZZLE_SHOW")
            {
                OnServerError(cmd, data);
                return;
            }

            switch (cmd)
            {
                case "CREATE_CHARACTER":
                    {
                        BCGameService.Api.CreatePlayer();
                        break;
                    }
                // Completes a login. The player is parsed first so the Central view and the later
                // calls see fresh data. Credentials are saved only now, after the server has
                // accepted the user. The web-game login, secret key change, time sync, chat start
                // and broadcast-ready message then follow in this order.
                case "GET_USER_INFO":
                    {
                        BCModel.Api.Player.Parse(data);
                        // The callback runs once the Central view is loaded. It stores the view
                        // and sets the card-puzzle and treasure-wheel buttons from BCConfig flags.
                        BCViewHelper.Api.Main.Show("Central", (go) =>
                        {
                            CentralView = go.GetComponent<BCCentralView>();
                            CentralView.ShowCardPuzzleButton(BCConfig.Api.isShowPuzzleCardButton);
                            CentralView.ShowTreasureWheelButton(BCConfig.Api.isShowTreasureWheelButton);
                        }, true);
                        SaveLogin();
                        if (!_isFirstLoginDone)
                        {
                            _isFirstLoginDone = true;
                            BCGameService.Api.SendChangeLanguage();
                        }
                        BCGameService.Api.LoginWebGame();
                        var playerBase = data.Get<Dictionary<string, object>>("playerBase", true);
                        // The key material comes from the "playerBase" object inside this same
                        // GET_USER_INFO reply.
                        BCGameService.Api.ChangeSecretKeys(playerBase);
                        this.GetTimeServer();
                        BCChatClient.Api.Init();
                        BCGameService.Api.SendBroadcastReady(dataResponse =>
                        {
                            DebugX.Log("Ready Broadcast: " + Utils.DeepTrace(dataResponse));
                        });
                        break;
                    }
                // Stores the event id. CurrentPKData is replaced only when the config holds an
                // entry for that id; otherwise the previous value stays. The PK button is shown
                // either way.
                case "PK_EVENT_START":
                    {
                        BCPKController.Api.PKID = data.Get<int>("id", true);
                       
                        if (BCCache.Api.DataConfig.PKData.ContainsKey(BCPKController.Api.PKID))
                        {
                            BCPKController.Api.CurrentPKData = BCCache.Api.DataConfig.PKData[BCPKController.Api.PKID];
                        }
                        BCPKController.Api.ShowPKButton();
                        break;
                    }
                case "UPDATE_NEW_MAIL":
                    {
                        // If "mails" is absent or null, no list is built and OnUpdateNewMail does
                        // not fire. Each element is cast to a dictionary in the foreach, so an
                        // element of another type throws.
                        var items = data.Get<List<object>>("mails", true);
                        if (items != null)
                        {
                            var newList = new List<MailItemData>();
                            foreach (Dictionary<string, object> item in items)
                            {
                                MailItemData mailData = new MailItemData(item);
                                newList.Add(mailData);
                            }
                            if (OnUpdateNewMail != null)
                            {
                                OnUpdateNewMail(newList);
                            }
                        }
                        break;
                    }
                case "UPDATE_INVENTORY":
                    {
                        // The inventory model is updated before OnUpdateInventory fires, so
                        // handlers see the new state.
                        BCModel.Api.Player.Inventory.UpdateInventory(data);
                        if (OnUpdateInventory != null)
                        {
                            OnUpdateInventory();
                        }
                        break;
                    }
                // A partial update: only keys present in the payload overwrite a field, and absent
                // ones leave it unchanged. For example, {"gem": 5} sets Gem to 5 and keeps Gold.
                // Key case differs between fields ("Gold", "Level", "Exp" and the lowercase rest),
                // and each key must match the server exactly.
                case "UPDATE_USER_RESOURCE":
                    {
                        if (data.ContainsKey("Gold"))
                        {
                            BCModel.Api.Player.InfoBase.Gold = data.Get<long>("Gold", true);
                        }

                        if (data.ContainsKey("gem"))
                        {
                            BCModel.Api.Player.InfoBase.Gem = data.Get<int>("gem", true);
                        }

                        if (data.ContainsKey("medal"))
                        {
                            BCModel.Api.Player.InfoBase.Medal = data.Get<int>("medal", true);
                        }

                        if (data.ContainsKey("ticket"))
                        {
                            BCModel.Api.Player.InfoBase.Ticket = data.Get<int>("ticket", true);
                        }

                        if (data.ContainsKey("charm"))
                        {
                            BCModel.Api.Player.InfoBase.Charm = data.Get<int>("charm", true);
                        }

                        if (data.ContainsKey("Level"))
                        {
                            BCModel.Api.Player.InfoBase.Level = data.Get<int>("Level", true);
                        }

                        if (data.ContainsKey("Exp"))
                        {
                            BCModel.Api.Player.InfoBase.LevelExp = data.Get<int>("Exp", true);
                        }

                        if (data.ContainsKey("level_total_exp"))
                        {
                            BCModel.Api.Player.InfoBase.LevelTotalExp = data.Get<int>("level_total_exp", true);
                        }

                        if (data.ContainsKey("vip_exp"))
                        {
                            BCModel.Api.Player.InfoBase.VIPExp = data.Get<int>("vip_exp", true);
                        }

                        if (data.ContainsKey("vip_level"))
                        {
                            BCModel.Api.Player.InfoBase.VIPLevel = data.Get<int>("vip_level", true);
                        }

                        if (data.ContainsKey("vip_level_total_exp"))
                        {
                            BCModel.Api.Player.InfoBase.VipLevelTotalExp = data.Get<int>("vip_level_total_exp", true);
                        }

                        // The generic hook always fires. The demo and battle hooks also receive
                        // the raw payload, and fire only while BCConfig reports the matching game
                        // state.
                        if (OnUpdateUserResources != null)
                        {
                            OnUpdateUserResources();
                        }

                        if (OnUpdateDemoResources != null && BCConfig.Api.DemoGameState())
                        {
                            OnUpdateDemoResources(data);
                        }

                        if (OnUpdateBattleResources != null && BCConfig.Api.AllBattleGameState())
                        {
                            OnUpdateBattleResources(data);
                        }

                        break;
                    }
                // BCNotifyController is updated before subscribers get the same payload.
                case "GET_ALL_NOTIFY_DATA":
                    {
                        BCNotifyController.Api.Update(data);
                        if (OnUpdateNotifyData != null)
                        {
                            OnUpdateNotifyData(data);
                        }
                        break;
                    }
                // "is_register" arrives as an int and is turned into a bool. The popup is given
                // type 0 and the registration flag, and OnNotifyEnterChallengeBattle also gets the
                // challenge id.
                case "CHALLENGE_NOTIFY_START":
                    {
                        int challengeId = data.Get<int>("id", true);
                        bool isRegister = Utils.ToBool(data.Get<int>("is_register", true));
                        BCViewHelper.Api.PopupNotify.Show("ChallengeNotifyView", (go) =>
                        {
                            BCChallengeNotifyView view = go.GetComponent<BCChallengeNotifyView>();
                            view.SetData(challengeId, 0, isRegister);
                        }, true);

                        if (OnNotifyEnterChallengeBattle != null)
                        {
                            OnNotifyEnterChallengeBattle(challengeId);
                        }
                    }
                    break;
                // Uses the same popup as the challenge notice. "type" defaults to 0 when the key
                // is absent, registration is passed as true, and OnNotifyEnterChallengeBattle is
                // not fired.
                case "TOURNAMENT_NOTIFY_START":
                    {
                        int challengeId = data.Get<int>("id", true);
                        int type = 0;
                        if (data.ContainsKey("type"))
                        {
                            type = data.Get<int>("type", true);
                        }
                        BCViewHelper.Api.PopupNotify.Show("ChallengeNotifyView", (go) =>
                        {
                            BCChallengeNotifyView view = go.GetComponent<BCChallengeNotifyView>();
                            view.SetData(challengeId, type, true);
                        }, true);
                    }
                    break;

                case "BROADCAST_MSG":
                    {
                        // ec is always 0 here because of the guard at the top of the method, so in
                        // practice only the IsReview flag decides whether the broadcast shows.
                        if (ec == 0 && BCConfig.Api.IsReview == false)
                        {
                            var param = data.Get<List<object>>("param", true);
                            string desc = data.Get<string>("desc", true);
                            // desc is a localisation key, and param fills its placeholders.
                            string message = LanguageManager.api.GetKey(desc, param);
                            // A broadcast record is built locally with Interval 0, Priority 1 and
                            // no link, in the shape BroadcastInfo.Parse reads.
                            var broadCastData = new Dictionary<string, object>();
                            broadCastData.Add("Interval", 0);
                            broadCastData.Add("Priority", 1);
                            broadCastData.Add("Msg", message);
                            broadCastData.Add("UrlLink", string.Empty);
                            BCViewHelper.Api.ShowBroadcast(new BroadcastInfo().Parse(broadCastData));
                        }

                        break;
                    }

                // "loc_id" is a localisation key, and "param" supplies its arguments for the
                // message box.
                case "GEM_NOTIFY":
                    {
                        string locId = data.Get<string>("loc_id", true);
                        var param = data.Get<List<object>>("param", true);
                        string message = LanguageManager.api.GetKey(locId, param);
                        BCViewHelper.Api.ShowMessageBox(message);
                    }
                    break;
                case "UPDATE_ITEM_EXP_VALUE":
                    {
                        // The whole payload is handed to the player info, which reads the
                        // equipment experience values itself.
                        BCModel.Api.Player.InfoBase.UpdateExpValueEquiment(data);
                    }
                    break;

                // "type" is cast to EnumBattleNotify. KickUser waits for the player to dismiss the
                // message; it then leaves any active battle first and logs out in that battle's
                // quit callback, or logs out at once. KillApp quits the application on dismiss.
                // Any other type does nothing.
                case "FORCE_APP":
                    {
                        var notifyType = (EnumBattleNotify)data.Get<int>("type", true);
                        var message = data.Get<string>("message", true);
                        switch (notifyType)
                        {
                            case EnumBattleNotify.KickUser:
                                {
                                    Action onquitBattle = () =>
                                    {
                                        if (BCConfig.Api.AllBattleGameState())
                                        {
                                            BCConfig.Api.GameBattleData.QuitBattle(() =>
                                            {
                                                this.Logout();
                                            });
                                        }
                                        else
                                        {
                                            this.Logout();
                                        }
                                    };

                                    BCViewHelper.Api.ShowMessageBox(message, onquitBattle);
                                }

                                break;
                            case EnumBattleNotify.KillApp:
                                {
                                    Action onquitApplication = () =>
                                    {
                                        // Application.Quit has no effect in the Unity editor, so
                                        // this path only closes built players.
                                        Application.Quit();
                                    };

                                    BCViewHelper.Api.ShowMessageBox(message, onquitApplication);
                                }
                                break;
                        }
                    }
                    break;
                // The only command that reaches this switch with a non-zero ec. Code 0 opens the
                // puzzle view with the cached shop entry for "shop_id", 191 shows the out-of-date
                // text, and any other code shows a generic failure message.
                case "CARD_PUZZLE_SHOW":
                    {
                        if (ec == 0)
                        {
                            int shopID = data.Get<int>("shop_id", true);
                            BCViewHelper.Api.Popup.Show("CardPuzzleView",
                            (go) =>
                            {
                                CardPuzzleView cardView = go.GetComponent<CardPuzzleView>();
                                // The card puzzle config is looked up by the shop_id from this
                                // reply, so the cache must already contain that shop.
                                cardView.SetData(data, BCCache.Api.DataConfig.CardPuzzleDictData[shopID]);
                            }, true);
                        }
                        else if (ec == 191) // expired event
                        {
                            string message = LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_OUTOFDATE");
                            BCViewHelper.Api.ShowMessageBox(message);
                        }
                        else
                        {
                            string message = LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_FAILED_SHOW");
                            BCViewHelper.Api.ShowMessageBox(message);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// "es" is a localisation key. Loading is hidden first so that a spinner started by the
        /// failed request does not stay on screen.
        /// </summary>
        void OnServerError(string cmd, Dictionary<string, object> data)
        {
            string es = data.Get<string>("es", true);
            BCViewHelper.Api.HideLoading();
            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(es));
        }

        /// <summary>
        /// Only a LOGIN reply for a Facebook account does anything here: it starts the socket-side
        /// Facebook login behind a loading screen. Other login types, REGISTER and unknown commands
        /// are only logged.
        /// </summary>
        void OnWebResponse(string cmd, Dictionary<string, object> data)
        {
            DebugX.Log("OnWebResponse:" + cmd);

            switch (cmd)
            {
                case "LOGIN":
                    {
                        if (BCModel.Api.AccountInfo.UserLoginType == EnumUserType.Facebook)
                        {
                            BCViewHelper.Api.ShowLoading();
                            BCGameService.Api.LoginFacebook();
                        }
                    }
                    break;
                case "REGISTER":
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Loading is hidden first, then the reply's "message" key is localised. A failed LOGIN
        /// also calls ClearLogin, which deletes the stored "login" entry and blanks the in-memory
        /// name and password.
        /// </summary>
        void OnWebserviceError(string cmd, Dictionary<string, object> data)
        {
            BCViewHelper.Api.HideLoading();
            string message = data.Get<string>("message", true);
            message = LanguageManager.api.GetKey(message);
            switch (cmd)
            {

                case "LOGIN":
                    {
                        ClearLogin();
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                    }
                    break;
                default:
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                    break;
            }
        }

        /// <summary>
        /// An empty reason becomes ClientDisconnectionReason.UNKNOWN. The uppercased reason is
        /// appended to a localisation prefix; for example, "timeout" becomes
        /// ID_GUI_CONNECTION_TIMEOUT. Dismissing the box runs Reset, which logs out.
        /// </summary>
        internal void OnServerDisconnect(string type, string reason)
        {
            if (string.IsNullOrEmpty(reason))
            {
                reason = ClientDisconnectionReason.UNKNOWN;
            }

            BCViewHelper.Api.HideLoading();

            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CONNECTION_" + reason.ToUpper()), Reset);

            DebugX.LogError("OnServerDisconnect");
        }

        void Reset()
        {
            Logout();
        }

        /// <summary>
        /// Tears down in this order: saved login, views, model, feature client logout and then
        /// disconnect, chat, then either the tournament or the challenge session (never both). It
        /// finally shows the Login screen. The push flag and _isFirstLoginDone are left as they
        /// are.
        /// </summary>
        public void Logout()
        {
            ClearLogin();
            BCViewHelper.Api.Reset();
            BCModel.Api.Logout();
            BCFeatureClient.Api.LogOut();
            BCFeatureClient.Api.Disconnect();
            BCChatClient.Api.Disconnect();
            if (BCTournamentController.Api.IsInit())
            {
                BCTournamentController.Api.Leave();
            }
            else
            {
                BCChallengeController.Api.Leave();
            }
            BCViewHelper.Api.Main.Show("Login", null, true);
        }

        #region time
        /// <summary>
        /// Estimates server time from one round trip, assuming the reply took half of it. For
        /// example, a request at 10.0 s answered at 10.4 s gives a delay of 0.4 / 2 * 1000 = 200. A
        /// time_server of 1,000,000 then gives TimeServer 1,000,200, with StartTimeClient 10.4 as
        /// its client-side anchor. Because the delay is in milliseconds, time_server is treated as
        /// milliseconds too.
        /// </summary>
        public void GetTimeServer()
        {
            float timeClient = Time.realtimeSinceStartup;

            Action<Dictionary<string, object>> onComplete = (dataResponse) =>
            {
                float then = Time.realtimeSinceStartup;

                long serverTime = dataResponse.Get<long>("time_server", true);
                long delaytime = (long)((then - timeClient) / 2.0f * 1000);

                //Save to local
                BCModel.Api.StartTimeClient = then;
                BCModel.Api.TimeServer = serverTime + delaytime;
            };

            BCGameService.Api.GetTimeServer(onComplete);
        }
        #endregion

        #region Mail

        /// <summary>
        /// Show Mail View PopUp
        /// </summary>
        public void ShowMailView(Vector3 playerInfoPos)
        {
            // Loading is shown before the request. A null or empty "mails" list shows an
            // empty-mailbox message and hides loading without opening the view. Otherwise the
            // popup opens and the entries are converted to MailItemData.
            BCViewHelper.Api.ShowLoading();
            Action<Dictionary<string, object>> onComplete = (response) =>
            {
                var items = response.Get<List<object>>("mails", true);

                if (items == null || items.Count == 0)
                {
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_EMPTY_MAILBOX"));
                    BCViewHelper.Api.HideLoading();
                    return;
                }

                BCViewHelper.Api.Popup.Show("MailView", (go) =>
                {
                    BCMailView view = go.GetComponent<BCMailView>();
                    if (view != null)
                    {
                        var mailItems = new List<MailItemData>();

                        if (items != null)
                        {
                            foreach (Dictionary<string, object> item in items)
                            {
                                MailItemData mailData = new MailItemData(item);
                                mailItems.Add(mailData);
                            }
                        }

                        // The list is cleared right after SetData, so the view must copy any
                        // entries it needs to keep rather than hold this list.
                        view.SetData(mailItems, playerInfoPos);
                        mailItems.Clear();
                        BCViewHelper.Api.HideLoading();
                    }

                }, true);
            };

            BCGameService.Api.MailGetAll(onComplete);
        }
        #endregion


        #region Leaderboard
        /// <summary>
        /// Defaults to the level board. The popup is opened only after GetLeaderBoardData returns,
        /// so this method makes one request and opens one view.
        /// </summary>
        public void ShowLeaderBoard(EnumLeaderboardType type = EnumLeaderboardType.Level)
        {
            this.GetLeaderBoardData(type, (data) =>
            {
                BCViewHelper.Api.Popup.Show("LeaderboardView", (go) =>
                {
                    BCLeaderboardView view = go.GetComponent<BCLeaderboardView>();
                    if (view != null)
                    {
                        view.Init(data);
                    }
                }, true);
            });
        }

        /// <summary>
        /// Does nothing until GET_USER_INFO has loaded the Central view and set CentralView.
        /// </summary>
        public void ShowCardPuzzle(bool isActive)
        {
            if (CentralView != null)
            {
                CentralView.ShowCardPuzzleButton(isActive);
            }
        }

        /// <summary>
        /// A null callback returns before any request, so no loading screen is shown. The reply is
        /// wrapped, marked as updated and tagged with the requested type before it reaches the
        /// caller, which then hides loading.
        /// </summary>
        public void GetLeaderBoardData(EnumLeaderboardType type, Action<LeaderboardGroupData> onCompleteAction)
        {
            if (onCompleteAction == null)
            {
                return;
            }

            BCViewHelper.Api.ShowLoading();
            Action<Dictionary<string, object>> onComplete = (response) =>
            {
                var data = new LeaderboardGroupData(response);
                data.IsUpdatedData = true;
                data.Type = type;
                onCompleteAction(data);
                BCViewHelper.Api.HideLoading();
            };

            BCGameService.Api.GetLeaderboard((int)type, onComplete);
        }
        #endregion

        #region QuickBuy
        /// <summary>
        /// A null item returns silently. A hidden item shows the not-enough message and also
        /// returns, without calling onCompleteAction. Otherwise a confirm box asks to buy, with its
        /// message key built from LocId; for example, LocId 12 gives
        /// ID_MESSAGE_BUY_ITEM_NOT_ENOUGH_12.
        /// </summary>
        public void ShowShopQuickBuy(ShopItemData item, Action<bool> onCompleteAction = null)
        {
            if (item == null)
            {
                return;
            }

            if (item.IsHidden)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_MESSAGE_NOT_ENOUGH_ITEM", new string[] { LanguageManager.api.GetKey(string.Format("ID_GUI_ITEM_NAME_{0}", item.LocId)) }));
                return;
            }

            string message = LanguageManager.api.GetKey(string.Format("ID_MESSAGE_BUY_ITEM_NOT_ENOUGH_{0}", item.LocId));
            BCViewHelper.Api.ShowConfirmBox(message,
            () =>
            {
                //Buy
                if (item != null)
                {
                    // Confirming opens the buy view. Only pressing its OK button sends BuyShopItem
                    // with the chosen quantity, and onCompleteAction(true) fires on any reply
                    // without checking its contents. Closing the buy view another way calls no
                    // callback.
                    BCViewHelper.Api.PopupNotify.Show("BuyItemView", (go) =>
                    {
                        BCBuyItemView view = go.GetComponent<BCBuyItemView>();
                        if (view != null)
                        {
                            view.SetData(item, LanguageManager.api.GetKey("ID_GUI_BUY_ITEM_UPPER"));
                            view.OnClickOKAction = (quantity) =>
                            {
                                BCGameService.Api.BuyShopItem(item.Id, quantity, (response) =>
                                {
                                    if (onCompleteAction != null)
                                    {
                                        onCompleteAction(true);
                                    }
                                });
                            };
                        }
                    }, true);
                }
            },
            () =>
            {
                // Declining the confirm box reports false to the caller.
                if (onCompleteAction != null)
                {
                    onCompleteAction(false);
                }
            });
        }


        public void ShowShopQuickBuy(int shopId, string locId, Action<bool> onCompleteAction = null)
        {
            // Looks the item up by ShopId in the cached shop list. If none matches, Find returns
            // null and the overload above returns without any message.
            var item = BCCache.Api.DataConfig.Shop.Find(x => x.ShopId == shopId);
            ShowShopQuickBuy(item, onCompleteAction);
        }

        #endregion


        #region Gem
        /// <summary>
        /// An empty EGTUrl means the in-app gem view is used, and it receives the charge unit as an
        /// int. Any configured URL sends the player to the external store instead, and
        /// onCloseAction is not passed on along that path.
        /// </summary>
        public void ShowGemView(EnumChargeUnit unit = EnumChargeUnit.Diamond, Action onCloseAction = null)
        {
            if (string.IsNullOrEmpty(BCConfig.Api.EGTUrl))
            {
                BCViewHelper.Api.PopupNotify.Show("GemView", (go) =>
                {
                    gemiapview view = go.GetComponent<gemiapview>();
                    if (view != null)
                    {
                        view.Init(go, (int)unit, onCloseAction);
                    }
                }, true);
            }
            else
            {
                ShowEGTView(unit);
            }
        }
        #endregion

        #region EGT
        public void ShowEGTView(EnumChargeUnit unit = EnumChargeUnit.Diamond)
        {
            // EGT is the default, so any charge unit not listed in the switch also opens the
            // general EGT page.
            EGTOpenType openType = EGTOpenType.EGT;
            switch (unit)
            {
                case EnumChargeUnit.None:
                    openType = EGTOpenType.EGT;
                    break;
                case EnumChargeUnit.Gold:
                    openType = EGTOpenType.GOLD;
                    break;
                case EnumChargeUnit.Diamond:
                    openType = EGTOpenType.GEM;
                    break;
            }

            string url = BCConfig.GetEGTUrl(BCConfig.Api.GetEGTParams(openType));
            UnityNativeCommunicationSharpe.Api.ShowStore(url);
        }
        #endregion

        #region Gift Code
        /// <summary>
        /// Thin pass-through; the caller's callback receives the raw server reply.
        /// </summary>
        public void SendGiftCode(string code, Action<Dictionary<string, object>> onCompleteAction)
        {
            BCGameService.Api.SendGiftCode(code, onCompleteAction);
        }
        #endregion

        #region Achievement Title
        /// <summary>
        /// Thin pass-through to BCGameService with the caller's callback.
        /// </summary>
        public void SendAchievementTitle(int titleID, Action<Dictionary<string, object>> onCompleteAction)
        {
            BCGameService.Api.SendAchievementTitle(titleID, onCompleteAction);
        }
        #endregion

        #region Event
        /// <summary>
        /// Each event in the server list is matched to static config under "event_{type}_{id}"; for
        /// example, type 3 and id 7 give "event_3_7". Entries with no config, or no "items" object
        /// in it, are dropped. The server's is_hide and isHaveGiftReceive ints become bools on the
        /// kept events.
        /// </summary>
        public void ShowEvents()
        {
            BCViewHelper.Api.ShowLoading();
            Action<Dictionary<string, object>> onComplete = (response) =>
            {
                var list = response.Get<List<object>>("listEvent", true);
                var evts = new List<EventData>();
                foreach (var item in list)
                {
                    var rawData = item as Dictionary<string, object>;
                    var evtType = rawData.Get<int>("type", true);
                    var evtId = rawData.Get<int>("event_id", true);

                    string eventKey = string.Format("event_{0}_{1}", evtType, evtId);
                    if (BCCache.Api.DataConfig.RawDataConfig.ContainsKey(eventKey))
                    {
                        var rawEventData = Utils.JsonToDictionary(BCCache.Api.DataConfig.RawDataConfig[eventKey]);
                        var eventData = rawEventData.Get<Dictionary<string, object>>("items", true);
                        if (eventData != null)
                        {
                            var data = new EventData(eventData);
                            data.IsHide = rawData.Get<int>("is_hide", true).ToBool();
                            data.IsHaveGiftReceive = rawData.Get<int>("isHaveGiftReceive", true).ToBool();
                            evts.Add(data);
                        }
                    }
                }

                // When the tutorial flag is on, the event_0_1 config entry is appended after the
                // server events. Its IsHide and IsHaveGiftReceive keep whatever EventData sets by
                // default.
                if(BCConfig.Api.IsShowEventTutorial)
                {
                    string eventKeyTutorial = "event_0_1";
                    var rawEventDataTutorial = Utils.JsonToDictionary(BCCache.Api.DataConfig.RawDataConfig[eventKeyTutorial]);
                    var eventDataTutorial = rawEventDataTutorial.Get<Dictionary<string, object>>("items", true);
                    if (eventDataTutorial != null)
                    {
                        var data = new EventData(eventDataTutorial);
                        evts.Add(data);
                    }
                }

                // Only the first event's detail is requested, and only as a trigger: the view
                // opens with the whole list, and loading is hidden inside that reply.
                if (evts.Count > 0)
                {
                    var data = evts[0];
                    BCGameService.Api.GetEventDetail(data.EventType, (detailResponse) =>
                    {
                        BCViewHelper.Api.Popup.Show("EventView", (go) =>
                        {
                            BCEventView view = go.GetComponent<BCEventView>();

                            if (view != null)
                            {
                                view.SetData(evts);
                            }
                        }
                        , true);
                        BCViewHelper.Api.HideLoading();
                    });

                    //Show Daily Wheel
                    var dailyWheelEvent = evts.Find(x => x.EventType == (int)EnumEventType.WofReceiveGift);
                    if (dailyWheelEvent != null && dailyWheelEvent.IsHaveGiftReceive)
                    {
                        BCViewHelper.Api.PopupNotify.Show("DailyWheelView"
                        , (go) =>
                        {
                            DailyWheelView view = go.GetComponent<DailyWheelView>();
                            view.SetData(dailyWheelEvent.RawData);

                            view.ActiveWheel(1);

                        }
                        , true);
                    }
                }
                else
                {
                    // No usable event remained, so the player sees a not-happening message and
                    // loading is hidden here rather than in a view callback.
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("event.is.not.happening"));
                    BCViewHelper.Api.HideLoading();
                }
            };

            BCGameService.Api.GetListEvent(onComplete);
        }
        #endregion

        #region VIP
        /// <summary>
        /// A non-zero requiredMoney opens the view at once with that value. Zero makes a request
        /// and computes require_for_next_level * exchange_rate, truncated by the int cast; for
        /// example, 3 * 1.5 = 4.5 becomes 4. In both branches loading is hidden only when the view
        /// component is found.
        /// </summary>
        public void ShowVipInfo(int requiredMoney = 0)
        {
            BCViewHelper.Api.ShowLoading();
            if (requiredMoney != 0)
            {
                BCViewHelper.Api.PopupNotify.Show("VipInfoView", (go) =>
                {
                    BCVipInfoView view = go.GetComponent<BCVipInfoView>();
                    if (view != null)
                    {
                        view.Open(requiredMoney);
                        BCViewHelper.Api.HideLoading();
                    }
                }, true);
            }
            else
            {
                Action<Dictionary<string, object>> onComplete = (response) =>
                {
                    int require_for_next_level = response.Get<int>("require_for_next_level", true);
                    float exchange_rate = response.Get<float>("exchange_rate", true);

                    var vndNeedToUpVIPLevel = (int)(require_for_next_level * exchange_rate);
                    BCViewHelper.Api.PopupNotify.Show("VipInfoView", (go) =>
                    {
                        BCVipInfoView view = go.GetComponent<BCVipInfoView>();
                        if (view != null)
                        {
                            view.Open(vndNeedToUpVIPLevel);
                            BCViewHelper.Api.HideLoading();
                        }
                    }, true);
                };

                BCGameService.Api.GetVipInfo(onComplete);
            }
        }
        #endregion

        #region Friend
        /// <summary>
        /// Builds FriendData from the reply, marks it as updated and adds one FriendCellData per
        /// entry in "items". A missing list leaves ListFriend as FriendData built it. Loading is
        /// hidden whether or not the view component is found.
        /// </summary>
        public void ShowFriend()
        {
            BCViewHelper.Api.ShowLoading();
            Action<Dictionary<string, object>> onComplete = (response) =>
            {
                var data = new FriendData(response);
                data.IsUpdatedFriendList = true;

                var list = response.Get<List<object>>("items", true);
                if (list != null)
                {
                    foreach (Dictionary<string, object> item in list)
                    {
                        data.ListFriend.Add(new FriendCellData(item));
                    }
                }

                BCViewHelper.Api.Popup.Show("FriendView", (go) =>
                {
                    BCFriendView view = go.GetComponent<BCFriendView>();
                    if (view != null)
                    {
                        view.SetData(data);
                    }
                    BCViewHelper.Api.HideLoading();
                }, true);
            };

            BCGameService.Api.FriendGetList(onComplete);
        }

        /// <summary>
        /// Every branch shows loading, sends one friend request and, on reply, runs
        /// onCompleteAction before hiding loading.
        /// </summary>
        public void FriendDoAction(int playerId, string nick, EnumFriendAction action, Action onCompleteAction)
        {
            BCViewHelper.Api.ShowLoading();
            switch (action)
            {
                case EnumFriendAction.AcceptRequest:
                    {
                        Action<Dictionary<string, object>> onComplete = (response) =>
                        {
                            if (onCompleteAction != null)
                            {
                                onCompleteAction();
                            }
                            BCViewHelper.Api.HideLoading();
                        };

                        BCGameService.Api.FriendAcceptRequest(playerId, onComplete);
                    }
                    break;

                case EnumFriendAction.SendRequest:
                    {
                        Action<Dictionary<string, object>> onComplete = (response) =>
                        {
                            if (onCompleteAction != null)
                            {
                                onCompleteAction();
                            }
                            BCViewHelper.Api.HideLoading();
                        };

                        BCGameService.Api.FriendSendRequest(playerId, onComplete);
                    }
                    break;

                case EnumFriendAction.DenyRequest:
                    {
                        Action<Dictionary<string, object>> onComplete = (response) =>
                        {
                            if (onCompleteAction != null)
                            {
                                onCompleteAction();
                            }
                            BCViewHelper.Api.HideLoading();
                        };

                        BCGameService.Api.FriendDenyRequest(playerId, onComplete);
                    }
                    break;

                // Gift branches also show a floating text built from the reply's quantity, the
                // localised item name and the friend's nick passed in by the caller.
                case EnumFriendAction.ReceiveGift:
                    {
                        Action<Dictionary<string, object>> onComplete = (response) =>
                        {
                            if (onCompleteAction != null)
                            {
                                onCompleteAction();
                            }
                            string quantity = response.Get<int>("quantity", true).ToString();
                            string name = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + response.Get<string>("name", true));

                            string message = LanguageManager.api.GetKey("ID_GUI_FRIEND_RECIEVE_GIFT_MESSAGE", new string[] { quantity, name, nick });
                            BCViewHelper.Api.ShowFlyText(message, Color.white, 30, 2, 100);
                            BCViewHelper.Api.HideLoading();
                        };

                        BCGameService.Api.FriendReceiveGift(playerId, onComplete);
                    }
                    break;

                case EnumFriendAction.SendGift:
                    {
                        Action<Dictionary<string, object>> onComplete = (response) =>
                        {
                            if (onCompleteAction != null)
                            {
                                onCompleteAction();
                            }
                            string quantity = response.Get<int>("quantity", true).ToString();
                            string name = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + response.Get<string>("name", true));

                            string message = LanguageManager.api.GetKey("ID_GUI_FRIEND_SEND_GIFT_MESSAGE", new string[] { quantity, name, nick });
                            BCViewHelper.Api.ShowFlyText(message, Color.white, 30, 2, 100);
                            BCViewHelper.Api.HideLoading();
                        };

                        BCGameService.Api.FriendSendGift(playerId, onComplete);
                    }
                    break;

                case EnumFriendAction.UnFriend:
                    {
                        Action<Dictionary<string, object>> onComplete = (response) =>
                        {
                            if (onCompleteAction != null)
                            {
                                onCompleteAction();
                            }
                            BCViewHelper.Api.HideLoading();
                        };

                        BCGameService.Api.FriendRemove(playerId, onComplete);
                    }
                    break;
            }
        }
        #endregion
        #region IAP Buy Token
        public void iapInit(List<string> packetGemIds, List<string> packetGoldIds)
        {
        }
        /// <summary>
        /// The callback is captured before the purchase starts and receives IapManager's success
        /// flag and receipt id unchanged. A null callback still lets the purchase run.
        /// </summary>
        public void iapGetToken(string packetId, bool isGem = false, Action<bool, string> onCompleteAction = null)
        {
            Action<bool, string> onCompleteActionTemp = onCompleteAction;
            IapManager.Api.BuyProductID(packetId, (isSuccess, receiptId) =>
            {
                if (onCompleteActionTemp != null)
                {
                    onCompleteActionTemp(isSuccess, receiptId);
                }
            });
        }
        #endregion

        #region Card Puzzle
        /// <summary>
        /// Sends the show request directly. The server's CARD_PUZZLE_SHOW push is then handled in
        /// OnServerResponse, which reads its ec codes itself.
        /// </summary>
        public void CardPuzzleShow(System.Action<Dictionary<string, object>> onCompleteAction, int shopID)
        {
            BCGameService.Api.SendCardPuzzleShow(onCompleteAction, shopID);
        }

        /// <summary>
        /// Pass-through; the shop and item ids go to the server in this same order.
        /// </summary>
        public void CardPuzzleUse(System.Action<Dictionary<string, object>> onCompleteAction, int ShopID, int ItemID)
        {
            BCGameService.Api.SendCardPuzzleUse(onCompleteAction, ShopID, ItemID);
        }
        #endregion

        #region Daily Wheel
        /// <summary>
        /// Pass-through; the caller receives the raw daily wheel event data.
        /// </summary>
        public void GetEventDailyWheel(Action<Dictionary<string, object>> onCompleteAction)
        {
            BCGameService.Api.GetEventDailyWheel(onCompleteAction);
        }

        /// <summary>
        /// Pass-through; the spin result is returned raw to the caller.
        /// </summary>
        public void SendEventDailyWheelSpin(Action<Dictionary<string, object>> onCompleteAction)
        {
            BCGameService.Api.SendEventDailyWheelSpin(onCompleteAction);
        }
        #endregion
    }
}
