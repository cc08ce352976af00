/*
 * Acts as the game client's single request gateway. Init points the web service at the configured
 * URL, hooks the realtime feature client's dispatch and disconnect callbacks, and relays that
 * connection's retry, resume and ping events to this object's own delegates. Public operations
 * pack a command name and alternating key/value arguments into either SendWebRequest (accounts,
 * login, language, links, codes) or SendServerRequest (mail, friends, shop, events, cosmetics).
 * Every login variant ends the same way: the web LOGIN reply updates BCConfig, then
 * OnLoginWithData parses it into BCModel.Api.AccountInfo and logs into the game server with the
 * parsed host, port, token and zone. Later calls read LoginToken, CurrentServer and user ids from
 * that AccountInfo, so they rely on a login having completed, while PlayerPrefs keeps the
 * first-open, first-login and language flags across sessions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCGameService : BCBaseService
    {
        /// <summary>
        /// Backing field for the instance handed out by Api; it stays null until Api is first read.
        /// </summary>
        private static BCGameService _api;

        /// <summary>
        /// Raised with the int the connection reports on each retry. The forwarder set up in Init
        /// reads this field at the moment the event fires, so a handler assigned after Init still
        /// receives events, and leaving it null is allowed.
        /// </summary>
        public Action<int> OnConnectionRetryAction;

        /// <summary>
        /// Raised when the connection reports that it has resumed; same late-binding and null rules
        /// as the retry hook.
        /// </summary>
        public Action OnConnectionResumeAction;

        /// <summary>
        /// Raised with the lag value from each ping/pong exchange on the connection; may stay null.
        /// </summary>
        public Action<int> OnPingPongAction;

        /// <summary>
        /// Lazily created instance: the first read constructs it and every later read returns that
        /// same object, so all callers share the delegates and connection set up by one Init call.
        /// </summary>
        public static BCGameService Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new BCGameService();
                }

                return _api;
            }
        }

        /// <summary>
        /// Call order matters: the web service is configured first, then the feature client
        /// registers the server-response and disconnect callbacks, and only then is SFConnection
        /// bound to that client so its three event slots can be assigned. onWebserviceError is
        /// passed straight through and may be null.
        /// </summary>
        public override void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect, Action<string, Dictionary<string, object>> onWebResponse, Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            BCWebService.Api.Init(BCConfig.Api.WebUrl, onWebResponse, onWebserviceError);
            BCFeatureClient.Api.RegisterDispatchEvent(onServerResponse, onDisconnect);
            SFConnection = BCFeatureClient.Api;
            // Plain assignment replaces whatever retry handler the connection already had, so
            // calling Init again re-points all three slots at this instance's forwarders.
            SFConnection.OnConnectionRetryAction = (int i) =>
            {
                if (OnConnectionRetryAction != null)
                {
                    OnConnectionRetryAction(i);
                }
            };

            SFConnection.OnConnectionResumeAction = () =>
            {
                if (OnConnectionResumeAction != null)
                {
                    OnConnectionResumeAction();
                }
            };

            // The lag value is passed through unchanged to subscribers of OnPingPongAction.
            SFConnection.OnPingPongAction = (int lagValue) =>
            {
                if (OnPingPongAction != null)
                {
                    OnPingPongAction(lagValue);
                }
            };
        }

        /// <summary>
        /// Reports a first open at most once per device as long as the reply succeeds: the
        /// UPDATE_FIRST_OPEN key is written only inside the success callback, so if the request
        /// fails or never answers, the next call sends it again.
        /// </summary>
        public void CheckFirstOpen()
        {
            if (!PlayerPrefs.HasKey("UPDATE_FIRST_OPEN"))
            {
                SendWebRequest((Dictionary<string, object> dataResponse) =>
                {
                    // The stored value itself is never read; only the presence of the key matters
                    // to the HasKey check above.
                    PlayerPrefs.SetInt("UPDATE_FIRST_OPEN", 1);
                    PlayerPrefs.Save();
                }, "UPDATE_FIRST_OPEN", "deviceId", Utils.GetDeviceUniqueIdentifier());
            }
        }

        /// <summary>
        /// Returns true until SetFirstLogin has written the is_first_login key on this device.
        /// </summary>
        public bool CheckFirstLogin()
        {
            return !PlayerPrefs.HasKey("is_first_login");
        }

        /// <summary>
        /// Idempotent: once the key exists nothing is written. Save flushes PlayerPrefs so the flag
        /// survives the app closing right after login.
        /// </summary>
        public void SetFirstLogin()
        {
            if (!PlayerPrefs.HasKey("is_first_login"))
            {
                PlayerPrefs.SetInt("is_first_login", 1);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Success and error replies are handled identically: a nonzero ec shows the localized
        /// message, the reply is logged, OnCompleteAction receives the dictionary, and the loading
        /// indicator is hidden. The callback therefore sees both outcomes and must inspect ec
        /// itself. The wire keys differ from the parameter names, for example nickName goes out as
        /// nick and captchaID as cId.
        /// </summary>
        public void Register(string userName, string nickName, string password, string confirmPassword, string phone, string email, string captchaID, string captcha, Action<Dictionary<string, object>> OnCompleteAction = null)
        {
            BCViewHelper.Api.ShowLoading();
            SendWebRequest((Dictionary<string, object> dataResponse) =>
            {
                int ec = Utils.Get<int>(dataResponse, "ec");
                if (ec != 0)
                {
                    // The server's message field is used as a language key, not as display text;
                    // LanguageManager turns it into the shown string.
                    string message = Utils.Get<string>(dataResponse, "message");
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                }

                DebugX.Log(Utils.DeepTrace(dataResponse));
                if (OnCompleteAction != null)
                {
                    OnCompleteAction(dataResponse);
                }

                // HideLoading runs after OnCompleteAction, so the callback executes while the
                // loading indicator is still visible.
                BCViewHelper.Api.HideLoading();
            }, (dataErrorResponse) =>
            {
                int ec = Utils.Get<int>(dataErrorResponse, "ec");
                if (ec != 0)
                {
                    string message = Utils.Get<string>(dataErrorResponse, "message");
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                }

                DebugX.Log(Utils.DeepTrace(dataErrorResponse));
                if (OnCompleteAction != null)
                {
                    OnCompleteAction(dataErrorResponse);
                }

                BCViewHelper.Api.HideLoading();
            }, "REGISTER", "username",
                userName, "password",
                password, "confirmPassword",
                confirmPassword, "nick",
                nickName, "cId",
                captchaID, "captcha",
                captcha, "phone",
                phone, "email",
                email);
        }

        /// <summary>
        /// The result code is read from "code" rather than "ec". On a nonzero code the message is
        /// shown and the method returns, so OnCompleteAction runs only on success. Only a success
        /// callback is passed to SendWebRequest.
        /// </summary>
        public void ForgotPassword(string userName, string email, Action OnCompleteAction)
        {
            BCViewHelper.Api.ShowLoading();
            SendWebRequest((Dictionary<string, object> dataResponse) =>
            {
                // Loading is hidden before any branch so both the error and success outcomes clear
                // it.
                BCViewHelper.Api.HideLoading();
                int ec = Utils.Get<int>(dataResponse, "code");
                if (ec != 0)
                {
                    string message = Utils.Get<string>(dataResponse, "message");
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                    return;
                }

                if (OnCompleteAction != null)
                {
                    OnCompleteAction();
                }
            }, "FORGOT_PASSWORD", "username", userName, "email", email);
        }

        /// <summary>
        /// is_first_login in the request is evaluated when the request is built, before the
        /// callback can call SetFirstLogin, so on a fresh install the server receives 1 and every
        /// later login sends 0. In the reply, UserLoginType is set to Normal whatever accountType
        /// was passed.
        /// </summary>
        public void LoginServer(string username, string password, EnumUserType accountType)
        {
            BCViewHelper.Api.ShowLoading();
            SendWebRequest((Dictionary<string, object> dataResponse) =>
            {
                if (CheckFirstLogin())
                {
                    SetFirstLogin();
                }

                // Each of these three keys is optional; when one is absent the previous BCConfig
                // value is kept.
                if (dataResponse.ContainsKey("gId"))
                {
                    BCConfig.GameId = Utils.Get<int>(dataResponse, "gId");
                }

                if (dataResponse.ContainsKey("errorKey"))
                {
                    BCConfig.errorKey = Utils.Get<string>(dataResponse, "errorKey");
                }

                if (dataResponse.ContainsKey("isShowWebIap"))
                {
                    // The flag arrives as an int and is converted with Utils.ToBool before being
                    // stored.
                    BCConfig.Api.isShowWebIap = Utils.ToBool(Utils.Get<int>(dataResponse, "isShowWebIap"));
                }

                DebugX.Log("Web server dataResponse: " + Utils.DeepTrace(dataResponse));

                // The credentials are stored before OnLoginWithData because that method passes
                // AccountInfo.BaseUserName to LoginSmartFox after parsing.
                BCModel.Api.AccountInfo.UserLoginType = EnumUserType.Normal;
                BCModel.Api.AccountInfo.BaseUserName = username;
                BCModel.Api.AccountInfo.BasePassword = password;

                OnLoginWithData(dataResponse);
            }, "LOGIN", "username", username, "password", password, "is_first_login", CheckFirstLogin() ? 1 : 0, "accountType", (int)accountType);
        }

        /// <summary>
        /// Two paths. With a token, the token is sent directly together with the dynamic-link ref
        /// and deep URLs; an error flagged isExpiredToken restarts this method with an empty token,
        /// which drops into the SDK login branch to obtain a fresh one. With no token,
        /// BCFacebook.Api.Login asks for one using BCConfig.Api.FBPermissions, and an empty result
        /// shows a localized error and hides loading. The direct path stores only FBAccessToken,
        /// while the SDK path also records the login type and expiry.
        /// </summary>
        public void LoginFacebook(string accessToken = "")
        {
            BCViewHelper.Api.ShowLoading();
            if (!string.IsNullOrEmpty(accessToken))
            {
                SendWebRequest((Dictionary<string, object> dataResponse) =>
                {
                    if (CheckFirstLogin())
                    {
                        SetFirstLogin();
                    }

                    if (dataResponse.ContainsKey("gId"))
                    {
                        BCConfig.GameId = Utils.Get<int>(dataResponse, "gId");
                    }

                    if (dataResponse.ContainsKey("errorKey"))
                    {
                        BCConfig.errorKey = Utils.Get<string>(dataResponse, "errorKey");
                    }

                    if (dataResponse.ContainsKey("isShowWebIap"))
                    {
                        BCConfig.Api.isShowWebIap = Utils.ToBool(Utils.Get<int>(dataResponse, "isShowWebIap"));
                    }

                    DebugX.Log("Web server dataResponse: " + Utils.DeepTrace(dataResponse));
                    // FBAccessToken is assigned after OnLoginWithData, so the game-server login
                    // started there runs before the token is stored on the account.
                    OnLoginWithData(dataResponse);
                    BCModel.Api.AccountInfo.FBAccessToken = accessToken;
                }, (Dictionary<string, object> error) =>
                {
                    bool isTokenExpired = Utils.Get<bool>(error, "isExpiredToken");
                    if (isTokenExpired)
                    {
                        // The recursive call shows loading again and switches to the SDK login
                        // flow, because an empty string fails the IsNullOrEmpty test above.
                        LoginFacebook(string.Empty);
                        return;
                    }
                    else
                    {
                        string message = Utils.Get<string>(error, "message");
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                        BCViewHelper.Api.HideLoading();
                    }

                    BCViewHelper.Api.HideLoading();
                }, "LOGIN", "facebookToken", accessToken, "is_first_login", CheckFirstLogin() ? 1 : 0, "accountType", (int)EnumUserType.Facebook, "ref_url", FirebaseDynamicLinks.Api.refLinkUrl, "deep_url", FirebaseDynamicLinks.Api.deepLinkUrl);
            }
            else
            {
                // The SDK callback supplies the new token and its expiry time; both are stored on
                // AccountInfo only after a successful LOGIN reply.
                BCFacebook.Api.Login((string token, DateTime expired) =>
                {
                    if (string.IsNullOrEmpty(token))
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_LOGIN_FACEBOOK_ERROR"));
                        BCViewHelper.Api.HideLoading();
                        return;
                    }

                    // This request omits the ref_url and deep_url pairs that the direct-token path
                    // sends, and passes no error callback.
                    SendWebRequest((Dictionary<string, object> dataResponse) =>
                    {
                        if (CheckFirstLogin())
                        {
                            SetFirstLogin();
                        }

                        if (dataResponse.ContainsKey("gId"))
                        {
                            BCConfig.GameId = Utils.Get<int>(dataResponse, "gId");
                        }

                        if (dataResponse.ContainsKey("errorKey"))
                        {
                            BCConfig.errorKey = Utils.Get<string>(dataResponse, "errorKey");
                        }

                        if (dataResponse.ContainsKey("isShowWebIap"))
                        {
                            BCConfig.Api.isShowWebIap = Utils.ToBool(Utils.Get<int>(dataResponse, "isShowWebIap"));
                        }

                        DebugX.Log("Web server dataResponse: " + Utils.DeepTrace(dataResponse));
                        OnLoginWithData(dataResponse);
                        // Login type and expiry are recorded here so later code can tell a
                        // Facebook session apart from Normal or Trial ones.
                        BCModel.Api.AccountInfo.FBAccessToken = token;
                        BCModel.Api.AccountInfo.UserLoginType = EnumUserType.Facebook;
                        BCModel.Api.AccountInfo.FBTokenExpiredTime = expired;
                    }, "LOGIN", "facebookToken", token, "is_first_login", CheckFirstLogin() ? 1 : 0, "accountType", (int)EnumUserType.Facebook);
                }, BCConfig.Api.FBPermissions);
            }
        }

        /// <summary>
        /// Used when the token and its expiry come from outside the SDK flow. No loading indicator
        /// is shown and no error callback is passed; a successful reply is processed exactly like
        /// the SDK path, including storing the token, the Facebook login type and the expiry.
        /// </summary>
        public void LoginFacebookViaWebGL(string token, DateTime expireTime)
        {
            SendWebRequest((Dictionary<string, object> dataResponse) =>
            {
                if (CheckFirstLogin())
                {
                    SetFirstLogin();
                }

                if (dataResponse.ContainsKey("gId"))
                {
                    BCConfig.GameId = Utils.Get<int>(dataResponse, "gId");
                }

                if (dataResponse.ContainsKey("errorKey"))
                {
                    BCConfig.errorKey = Utils.Get<string>(dataResponse, "errorKey");
                }

                if (dataResponse.ContainsKey("isShowWebIap"))
                {
                    BCConfig.Api.isShowWebIap = Utils.ToBool(Utils.Get<int>(dataResponse, "isShowWebIap"));
                }

                DebugX.Log("Web server dataResponse: " + Utils.DeepTrace(dataResponse));
                OnLoginWithData(dataResponse);
                BCModel.Api.AccountInfo.FBAccessToken = token;
                BCModel.Api.AccountInfo.UserLoginType = EnumUserType.Facebook;
                BCModel.Api.AccountInfo.FBTokenExpiredTime = expireTime;
            }, "LOGIN", "facebookToken", token, "is_first_login", CheckFirstLogin() ? 1 : 0, "accountType", (int)EnumUserType.Facebook);
        }

        /// <summary>
        /// Trial login keyed by this device's identifier plus whatever BaseUserName AccountInfo
        /// holds at call time. UserLoginType is set to Trial only after OnLoginWithData has run.
        /// </summary>
        public void LoginDevice()
        {
            BCViewHelper.Api.ShowLoading();
            // The device identifier is read once, before the request, so the value sent matches
            // the one captured here.
            string deviceId = Utils.GetDeviceUniqueIdentifier();
            SendWebRequest((Dictionary<string, object> dataResponse) =>
           {
               if (CheckFirstLogin())
               {
                   SetFirstLogin();
               }

               if (dataResponse.ContainsKey("gId"))
               {
                   BCConfig.GameId = Utils.Get<int>(dataResponse, "gId");
               }

               if (dataResponse.ContainsKey("errorKey"))
               {
                   BCConfig.errorKey = Utils.Get<string>(dataResponse, "errorKey");
               }

               if (dataResponse.ContainsKey("isShowWebIap"))
               {
                   BCConfig.Api.isShowWebIap = Utils.ToBool(Utils.Get<int>(dataResponse, "isShowWebIap"));
               }

               DebugX.Log("Web server dataResponse: " + Utils.DeepTrace(dataResponse));
               OnLoginWithData(dataResponse);

               BCModel.Api.AccountInfo.UserLoginType = EnumUserType.Trial;
           }, "LOGIN", "username", BCModel.Api.AccountInfo.BaseUserName, "is_first_login", CheckFirstLogin() ? 1 : 0, "deviceId", deviceId, "accountType", (int)EnumUserType.Trial);
        }

        /// <summary>
        /// The reply's "url" and "cId" fields are handed to the callback as (captchaID,
        /// urlCaptcha), id first, which is the order Register expects when the captcha is
        /// submitted.
        /// </summary>
        public void GetCaptcha(Action<string, string> OnCompleteAction)
        {
            SendWebRequest((Dictionary<string, object> dataResponse) =>
            {
                string urlCaptcha = Utils.Get<string>(dataResponse, "url");
                string captchaID = Utils.Get<string>(dataResponse, "cId");
                if (OnCompleteAction != null)
                {
                    OnCompleteAction(captchaID, urlCaptcha);
                }
            }, "GET_CAPTCHA_INFO");
        }

        /// <summary>
        /// Shared tail of every login variant. Parse must fill AccountInfo first, because the
        /// dynamic-link updates and LoginSmartFox then read CurrentServer's Ip, Port, Id and Zone,
        /// the LoginToken and BaseUserName from it, along with language and version code from
        /// BCConfig.
        /// </summary>
        private void OnLoginWithData(Dictionary<string, object> data)
        {
            BCModel.Api.AccountInfo.Parse(data);
            FirebaseDynamicLinks.Api.UpdateDeepLink();
            FirebaseDynamicLinks.Api.UpdateRefLink();
            FirebaseDynamicLinks.Api.TrackingUserOS(Utils.GetGameOS());
            // The game-server connection is opened with the token issued by the web login, so the
            // server session is tied to that web session.
            LoginSmartFox(BCModel.Api.AccountInfo.CurrentServer.Ip, BCModel.Api.AccountInfo.CurrentServer.Port, BCModel.Api.AccountInfo.BaseUserName, BCModel.Api.AccountInfo.LoginToken, BCModel.Api.AccountInfo.CurrentServer.Id, BCModel.Api.AccountInfo.CurrentServer.Zone, BCConfig.Api.M_Language, BCConfig.Api.M_VersionCode);
        }

        /// <summary>
        /// Takes no callback; sends the current server id, username, nick and web user id (wId)
        /// from AccountInfo, so it must run after a login has parsed them.
        /// </summary>
        public void CreatePlayer()
        {
            SendServerRequest("CREATE_CHARACTER", "serverId", BCModel.Api.AccountInfo.CurrentServer.Id, "username", BCModel.Api.AccountInfo.BaseUserName, "nick", BCModel.Api.AccountInfo.Nick, "wId", BCModel.Api.AccountInfo.UserId);
        }

        /// <summary>
        /// Fire-and-forget web call: the callback is null. It uses the game player's PlayerId as
        /// uid, unlike the challenge, tournament and PK calls, which send AccountInfo.UserId.
        /// </summary>
        public void LoginWebGame()
        {
            SendWebRequest(null, "LOGIN_GAME", "uid", BCModel.Api.Player.InfoBase.PlayerId, "gameServerId", BCModel.Api.AccountInfo.CurrentServer.Id);
        }

        /// <summary>
        /// Two-stage change that reads the new language from BCConfig.Api.M_Language, so callers
        /// set that first. The web side is checked on "code" and the game server on "ec"; only when
        /// both are 0 is the language saved to PlayerPrefs and onCompleteAction called. Example:
        /// web code 0 but server ec 3, so nothing is saved and the callback never runs. A nonzero
        /// web code with a success reply also stops silently.
        /// </summary>
        public void SendChangeLanguage(Action onCompleteAction = null)
        {
            SendLanguageChangeToWeb((Dictionary<string, object> dataResponse) =>
            {
                int ec = Utils.Get<int>(dataResponse, "code");
                if (ec == 0)
                {
                    SendLanguageChangeToServer((Dictionary<string, object> serverDataResponse) =>
                    {
                        int ecServer = Utils.Get<int>(serverDataResponse, "ec");
                        if (ecServer == 0)
                        {
                            PlayerPrefs.SetString("language", BCConfig.Api.M_Language);
                            PlayerPrefs.Save();
                            if (onCompleteAction != null)
                            {
                                onCompleteAction();
                            }
                        }
                    }, BCConfig.Api.M_Language);
                }
            }, (dataResponse) =>
            {
                // Only the web stage has an error callback; it shows the localized message and
                // leaves the stored language unchanged.
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(Utils.Get<string>(dataResponse, "message")));
            }, BCConfig.Api.M_Language);
        }

        /// <summary>
        /// Reply dictionary goes straight to the caller's callback; no parsing happens here.
        /// </summary>
        public void GetTimeServer(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "GET_TIME_SERVER");
        }

        /// <summary>
        /// Mail operations: the single-item variants send the mail id under "id", and the *All
        /// variants send only the command.
        /// </summary>
        public void MailGetAll(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "GET_ALL_MAIL");
        }

        public void MailRead(int id, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "MAIL_READ", "id", id);
        }

        public void MailReadAll(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "MAIL_READ_ALL");
        }

        public void MailReceive(int id, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "MAIL_RECEIVE", "id", id);
        }

        public void MailReceiveAll(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "MAIL_RECEIVE_ALL");
        }

        public void MailDelete(int id, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "MAIL_DELETE", "id", id);
        }

        public void MailDeleteAll(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "MAIL_DELETE_ALL");
        }

        /// <summary>
        /// Authenticated by the LoginToken from the last web login. The wrapper tolerates a null
        /// callback and forwards the raw reply, so the caller checks its result code.
        /// </summary>
        public void ChangePassword(string password, string newPassword, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendWebRequest((Dictionary<string, object> response) =>
            {
                if (onCompleteAction != null)
                {
                    onCompleteAction(response);
                }
            }, "CHANGE_PASSWORD", "webServiceToken", BCModel.Api.AccountInfo.LoginToken, "password", password, "newPassword", newPassword);
        }

        /// <summary>
        /// Sends phone, cmnd and email with the current server id, authenticated by LoginToken; the
        /// raw reply is forwarded.
        /// </summary>
        public void ChangePhoneAndCmnd(string phone, string cmnd, string email, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendWebRequest((Dictionary<string, object> response) =>
            {
                if (onCompleteAction != null)
                {
                    onCompleteAction(response);
                }
            }, "CHANGE_PHONE_AND_CMND", "webServiceToken", BCModel.Api.AccountInfo.LoginToken, "phone", phone, "cmnd", cmnd, "email", email, "serverId", BCModel.Api.AccountInfo.CurrentServer.Id);
        }

        /// <summary>
        /// Links the logged-in account to Facebook. An error flagged isExpiredToken triggers a
        /// fresh SDK login, then calls this method again with the new token and the same callback,
        /// so each expired-token reply starts another login-and-retry. Other errors show the
        /// localized message.
        /// </summary>
        public void SyncAccountToFB(string fbToken, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendWebRequest((Dictionary<string, object> response) =>
            {
                if (onCompleteAction != null)
                {
                    onCompleteAction(response);
                }
            }, (Dictionary<string, object> error) =>
            {
                bool isTokenExpired = Utils.Get<bool>(error, "isExpiredToken");
                if (isTokenExpired)
                {
                    BCFacebook.Api.Login((string newToken, DateTime expired) =>
                    {
                        SyncAccountToFB(newToken, onCompleteAction);
                    }, BCConfig.Api.FBPermissions);
                }
                else
                {
                    string message = Utils.Get<string>(error, "message");
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                    BCViewHelper.Api.HideLoading();
                }
            }, "LINK_ACCOUNT", "webServiceToken", BCModel.Api.AccountInfo.LoginToken, "facebookToken", fbToken, "gameServerId", BCModel.Api.AccountInfo.CurrentServer.Id);
        }

        /// <summary>
        /// Life-quest list and reward claim; the reward claim identifies the quest by "id".
        /// </summary>
        public void GetLifeQuest(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "GET_LIST_LIFE_QUEST");
        }

        public void ReceiveLifeQuestReward(int id, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "RECEIVE_LIFE_QUEST_REWAWRD", "id", id);
        }

        public void GetListAchievement(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "GET_LIST_ACHIEVEMENT");
        }

        /// <summary>
        /// The achievement id is sent under the key "uaId", unlike most reward calls, which use
        /// "id".
        /// </summary>
        public void ReceiveAchievementReward(int id, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "RECEIVE_ACHIEVEMENT_REWAWRD", "uaId", id);
        }

        /// <summary>
        /// The new nick is sent as given; the reply tells whether the change was accepted.
        /// </summary>
        public void ChangeUserNick(string nick, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "CHANGE_USER_NICK", "nick", nick);
        }

        /// <summary>
        /// Goes to the web service, not the game server, and sends the game PlayerId with the
        /// current server id so the code can be credited to that character.
        /// </summary>
        public void SendGiftCode(string code, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendWebRequest(onCompleteAction, "USER_USE_CODE", "code", code, "uid", BCModel.Api.Player.InfoBase.PlayerId, "gameServerId", BCModel.Api.AccountInfo.CurrentServer.Id);
        }

        public void SendAchievementTitle(int id, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "CHANGE_ACHIEVEMENT_TITLE", "id", id);
        }

        /// <summary>
        /// Only consumables produce a request; for any other item type nothing is sent and
        /// onCompleteAction is never called, so callers waiting on it must not pass other types.
        /// </summary>
        public void InventoryUseItem(int id, int quantity, EnumItemType type, Action<Dictionary<string, object>> onCompleteAction)
        {
            switch (type)
            {
                case EnumItemType.Consumable:
                    SendServerRequest(onCompleteAction, "USE_CONSUMABLE_ITEM", "id", id, "quantity", quantity);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike the cosmetic calls below, the avatar id is a string.
        /// </summary>
        public void ChangeAvatar(string id, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "CHANGE_AVATAR", "id", id);
        }

        /// <summary>
        /// Both the item id and the quantity are sent; the server decides whether the purchase
        /// succeeds.
        /// </summary>
        public void BuyShopItem(int id, int quantity, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "BUY_SHOP_ITEM", "id", id, "quantity", quantity);
        }

        /// <summary>
        /// Leaderboard kind is chosen by the integer type passed through unchanged.
        /// </summary>
        public void GetLeaderboard(int type, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "GET_LEADERBOARD", "type", type);
        }

        public void GetListEvent(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "GET_EVENT_SUMMARY");
        }

        /// <summary>
        /// Event calls use the event type, and the reward claim also sends eventDetailId to pick
        /// the reward tier.
        /// </summary>
        public void GetEventDetail(int type, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "GET_EVENTS_DETAIL", "type", type);
        }

        public void ReceiveEventReward(int type, int eventDetailId, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "RECEIVE_REWARD_EVENT", "type", type, "eventDetailId", eventDetailId);
        }

        public void GetTopEventLeaderboard(int type, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "GET_TOP_EVENT_LEADERBOARD", "type", type);
        }

        /// <summary>
        /// The parameter named eventDetailId is sent under the key "event_id".
        /// </summary>
        public void ReceiveFirstChargeReward(int eventDetailId, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "RECEIVE_EVENT_PAYMENT_FIRST_TIME_REWARD", "event_id", eventDetailId);
        }

        public void GetVipInfo(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "OPEN_VIP_INFO");
        }

        /// <summary>
        /// Challenge, tournament and PK info come from the web service and identify the player by
        /// AccountInfo.UserId plus the current server id.
        /// </summary>
        public void GetListChallenge(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendWebRequest(onCompleteAction, "GET_CHALLENGE_GAME_INFO", "uid", BCModel.Api.AccountInfo.UserId, "serverId", BCModel.Api.AccountInfo.CurrentServer.Id);
        }

        public void GetTournamentInfo(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendWebRequest(onCompleteAction, "GET_TOURNAMENT_INFO", "uid", BCModel.Api.AccountInfo.UserId, "serverId", BCModel.Api.AccountInfo.CurrentServer.Id);
        }

        public void GetPKInfo(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendWebRequest(onCompleteAction, "GET_PK_INFO", "uid", BCModel.Api.AccountInfo.UserId, "serverId", BCModel.Api.AccountInfo.CurrentServer.Id);
        }

        /// <summary>
        /// Client-side VIP gate read from the cached skin config: the request is sent only when the
        /// player's VIPLevel is at least the group's RequireVIP. Example: VIP 3 with RequireVIP 3
        /// sends BUY_GUNGROUP; VIP 2 shows the not-enough-VIP message, sends nothing and never
        /// calls onCompleteAction.
        /// </summary>
        public void BuyGunGroup(int groupID, Action<Dictionary<string, object>> onCompleteAction)
        {
            if (BCModel.Api.Player.InfoBase.VIPLevel >= BCCache.Api.DataConfig.Skins.GetGunGroupBaseOnGunGroupID(groupID).RequireVIP)
            {
                SendServerRequest(onCompleteAction, "BUY_GUNGROUP", "id", groupID);
            }
            else
            {
                string message = LanguageManager.api.GetKey("ID_GUI_NOT_ENOUGH_VIP");
                BCViewHelper.Api.ShowMessageBox(message);
            }
        }

        /// <summary>
        /// Same VIP gate as BuyGunGroup, but compares against the single gun's RequireVip from the
        /// cached config.
        /// </summary>
        public void BuyGun(int gunID, Action<Dictionary<string, object>> onCompleteAction)
        {
            if (BCModel.Api.Player.InfoBase.VIPLevel >= BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunID).RequireVip)
            {
                SendServerRequest(onCompleteAction, "BUY_GUN", "id", gunID);
            }
            else
            {
                string message = LanguageManager.api.GetKey("ID_GUI_NOT_ENOUGH_VIP");
                BCViewHelper.Api.ShowMessageBox(message);
            }
        }

        /// <summary>
        /// Wing, frame and border purchases have no client-side VIP check; any restriction is left
        /// to the server reply.
        /// </summary>
        public void BuyWing(int wingID, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "BUY_WING", "id", wingID);
        }

        public void BuyFrame(int frameID, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "BUY_FRAME", "id", frameID);
        }

        public void BuyBorder(int borderID, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "BUY_BORDER", "id", borderID);
        }

        /// <summary>
        /// Equip calls for owned cosmetics; each sends just the id under "id" and returns the raw
        /// reply.
        /// </summary>
        public void ChangeGunGroup(int gunGroupID, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "CHANGE_GUN_GROUP", "id", gunGroupID);
        }

        public void ChangeGun(int gunID, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "CHANGE_GUN", "id", gunID);
        }

        public void ChangeWing(int wingID, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "CHANGE_WING", "id", wingID);
        }

        public void ChangeFrame(int frameID, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "CHANGE_FRAME", "id", frameID);
        }

        public void ChangeBorder(int borderID, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "CHANGE_BORDER", "id", borderID);
        }

        /// <summary>
        /// Replaces the whole key set with exactly three entries, key1 to key3, read from data.
        /// Clear runs first so the Adds start from an empty collection. The log prints only the
        /// count, never the values.
        /// </summary>
        public void ChangeSecretKeys(Dictionary<string, object> data)
        {
            SecretKeys.Clear();
            SecretKeys.Add("key1", Utils.Get<string>(data, "key1"));
            SecretKeys.Add("key2", Utils.Get<string>(data, "key2"));
            SecretKeys.Add("key3", Utils.Get<string>(data, "key3"));
            DebugX.Log("Secret keys updated: " + SecretKeys.Count);
        }

        /// <summary>
        /// The target user is sent under "UserID" with a capital U, unlike the friend calls, which
        /// use "id".
        /// </summary>
        public void GetOtherUserInfo(Action<Dictionary<string, object>> onCompleteAction, int userID)
        {
            SendServerRequest(onCompleteAction, "GET_OTHER_USER_INFO", "UserID", userID);
        }

        /// <summary>
        /// Sends the target user and the item under "UserID" and "ItemID".
        /// </summary>
        public void SendOtherUserGift(Action<Dictionary<string, object>> onCompleteAction, int targetUserID, int itemID)
        {
            SendServerRequest(onCompleteAction, "USER_SEND_GIFT", "UserID", targetUserID, "ItemID", itemID);
        }

        public void GetUserInfoFullViewNotify(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "USER_INFO_FULL_VIEW_NOTIFY");
        }

        /// <summary>
        /// Join and leave notices for an extended server type; both take no callback.
        /// </summary>
        public void ExtendServerJoined(int type)
        {
            SendServerRequest("JOINED_EXTEND_SERVER", "type", type);
        }

        public void ExtendServerLeft(int type)
        {
            SendServerRequest("LEFT_EXTEND_SERVER", "type", type);
        }

        /// <summary>
        /// Friend list queries take no arguments; the three lists come back in the callback's
        /// dictionary.
        /// </summary>
        public void FriendGetList(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_GET_FRIEND_LIST");
        }

        public void FriendGetRequestList(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_GET_REQUEST_LIST");
        }

        public void FriendGetRecommendList(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_GET_RECOMMEND_LIST");
        }

        /// <summary>
        /// Single-friend actions send the other player's id under "id".
        /// </summary>
        public void FriendSendRequest(int playerId, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_SEND_REQUEST", "id", playerId);
        }

        public void FriendAcceptRequest(int playerId, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_ACCEPT_REQUEST", "id", playerId);
        }

        public void FriendDenyRequest(int playerId, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_DENY_REQUEST", "id", playerId);
        }

        public void FriendSendGift(int playerId, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_SEND_GIFT", "id", playerId);
        }

        public void FriendReceiveGift(int playerId, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_RECEIVE_GIFT", "id", playerId);
        }

        public void FriendSendGiftAll(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_SEND_ALL_GIFT");
        }

        public void FriendReceiveGiftAll(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_RECEIVE_ALL_GIFT");
        }

        /// <summary>
        /// Chat is fire-and-forget: no callback is registered, so delivery is not reported here.
        /// </summary>
        public void FriendSendChat(int playerId, string message)
        {
            SendServerRequest("FRIEND_SEND_CHAT", "id", playerId, "message", message);
        }

        /// <summary>
        /// The search text is sent under "param" as given.
        /// </summary>
        public void FriendSearch(string searchStr, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_SEARCH_FRIEND", "param", searchStr);
        }

        public void FriendAcceptAllRequest(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_ACCEPT_ALL_REQUEST");
        }

        /// <summary>
        /// Rejecting all requests is sent as FRIEND_DELETE_ALL_REQUEST.
        /// </summary>
        public void FriendDenyAllRequest(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_DELETE_ALL_REQUEST");
        }

        public void FriendRemove(int playerId, Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "FRIEND_REMOVE", "id", playerId);
        }

        /// <summary>
        /// Passes an explicit null error callback; registers the push token against the player id
        /// and this device's identifier.
        /// </summary>
        public void RegisterPushNotification(Action<Dictionary<string, object>> onCompleteAction, int playerId, string notifyId, string pushToken)
        {
            SendWebRequest(onCompleteAction, null, "REGISTER_PUSH_NOTIFY", "uid", playerId, "notifyId", notifyId, "pushNotifyToken", pushToken, "deviceId", Utils.GetDeviceUniqueIdentifier());
        }

        public void SendBroadcastReady(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "BROADCAST_READY");
        }

        /// <summary>
        /// Second stage of SendChangeLanguage; callers read "ec" from the reply.
        /// </summary>
        public void SendLanguageChangeToServer(Action<Dictionary<string, object>> onCompleteAction, string selectedLanguageID)
        {
            SendServerRequest(onCompleteAction, "LANGUAGE_CHANGE", "language", selectedLanguageID);
        }

        /// <summary>
        /// First stage of SendChangeLanguage, authenticated by LoginToken; callers read "code" from
        /// the reply.
        /// </summary>
        public void SendLanguageChangeToWeb(Action<Dictionary<string, object>> onCompleteAction, Action<Dictionary<string, object>> onErrorAction, string selectedLanguageID)
        {
            SendWebRequest(onCompleteAction, onErrorAction, "LANGUAGE_CHANGE", "webServiceToken", BCModel.Api.AccountInfo.LoginToken, "language", selectedLanguageID);
        }

        /// <summary>
        /// Card puzzle calls are scoped by shop_id; the use call also sends the chosen item under
        /// "id".
        /// </summary>
        public void SendCardPuzzleShow(Action<Dictionary<string, object>> onCompleteAction, int shopID)
        {
            SendServerRequest(onCompleteAction, "CARD_PUZZLE_SHOW", "shop_id", shopID);
        }

        public void SendCardPuzzleUse(Action<Dictionary<string, object>> onCompleteAction, int shopID, int itemID)
        {
            SendServerRequest(onCompleteAction, "CARD_PUZZLE_USE", "shop_id", shopID, "id", itemID);
        }

        /// <summary>
        /// Daily wheel state query; pair with SendEventDailyWheelSpin, which sends no arguments and
        /// returns the spin result in the callback.
        /// </summary>
        public void GetEventDailyWheel(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "GET_EVENT_DAILY_WHEEL");
        }

        public void SendEventDailyWheelSpin(Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "EVENT_DAILY_WHEEL_SPIN");
        }
    }
}
