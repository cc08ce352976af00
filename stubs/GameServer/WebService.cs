// Stand-in for the game's web service: one handler per command the client posts ({"command": ..., "data": {...}}), answers computed from the request and the server's state.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Handle parses the body, finds the command among the built-in handlers and those the lobby
    /// adds, and runs the handler under state.Sync, wrapping its result as code 0. Malformed JSON
    /// and unknown commands give code 1, and a ServerError thrown by a handler becomes a refusal
    /// with its own code and message. Str and Int read fields leniently: a missing or null field
    /// gives null, and a field that is not an integer gives 0. Login writes LastTimeLogin only
    /// after building serverInfo, so the answer reports the previous login time.
    /// </summary>
    public class WebService
    {
        readonly Dictionary<string, Func<JObject, object>> handlers;
        readonly GameState state;
        readonly StandInServer server;

        /// <summary>Devices that reported their first open.</summary>
        public readonly HashSet<string> OpenedDevices = new HashSet<string>();
        /// <summary>Push registrations: device id → push token.</summary>
        public readonly Dictionary<string, string> PushTokens = new Dictionary<string, string>();

        public WebService(GameState state, StandInServer server)
        {
            this.state = state;
            this.server = server;
            handlers = new Dictionary<string, Func<JObject, object>>
            {
                { "UPDATE_FIRST_OPEN", UpdateFirstOpen },
                { "LOGIN", Login },
                { "GET_CAPTCHA_INFO", GetCaptchaInfo },
                { "REGISTER", Register },
                { "FORGOT_PASSWORD", ForgotPassword },
                { "LOGIN_GAME", LoginGame },
                { "LANGUAGE_CHANGE", LanguageChange },
                { "REGISTER_PUSH_NOTIFY", RegisterPushNotify },
                { "GET_CHALLENGE_GAME_INFO", d => server.Challenge.GameInfo(d, server.Settings.Host, server.Socket.Port) },
                { "GET_MINI_GAME_INFO", data => MiniGames.Info(state, data) },
                { "GET_TOURNAMENT_INFO", d => server.Challenge.TournamentInfo(d) },
            };
            foreach (var handler in state.Lobby.WebHandlers()) handlers.Add(handler.Key, handler.Value);
        }

        /// <summary>Answers {"code": 0, "data": {...}}, or {"code": n, "message": key} when the request is refused.</summary>
        public string Handle(string body)
        {
            JObject request;
            try { request = JObject.Parse(body); }
            catch (JsonReaderException) { return Error(1, "ID_GUI_WEB_BAD_REQUEST"); }
            var command = (string)request["command"];
            var data = request["data"] as JObject ?? new JObject();
            Func<JObject, object> handler;
            if (command == null || !handlers.TryGetValue(command, out handler)) return Error(1, "ID_GUI_WEB_UNKNOWN_COMMAND");
            try
            {
                lock (state.Sync) return JsonConvert.SerializeObject(new Dictionary<string, object> { { "code", 0 }, { "data", handler(data) } });
            }
            catch (ServerError e) { return Error(e.Code, e.Message); }
        }

        /// <summary>A refusal; "ec" repeats the code for the callers that read it (BCGameService.Register).</summary>
        static string Error(int code, string message)
        {
            return JsonConvert.SerializeObject(new Dictionary<string, object> { { "code", code }, { "ec", code }, { "message", message } });
        }

        static string Str(JObject data, string key)
        {
            var token = data[key];
            return token == null || token.Type == JTokenType.Null ? null : token.ToString();
        }

        static int Int(JObject data, string key)
        {
            int value;
            return int.TryParse(Str(data, key), out value) ? value : 0;
        }

        /// <summary>LOGIN: account (username, password), device/guest (accountType Trial, deviceId) or Facebook (facebookToken). Answers what AccountInfo.Parse and ServerData.Parse read.</summary>
        object Login(JObject data)
        {
            Account account;
            var facebookToken = Str(data, "facebookToken");
            if (data["facebookToken"] != null) account = state.LoginFacebook(facebookToken);
            else if (Int(data, "accountType") == 2) account = state.LoginDevice(Str(data, "deviceId"));
            else account = state.Login(Str(data, "username"), Str(data, "password"));
            lock (state.Sync)
            {
                var serverInfo = new Dictionary<string, object>
                {
                    { "serverId", 1 },
                    { "serverCode", "BC1" },
                    { "serverName", "BC" },
                    { "serverSignal", 0 },
                    { "serverStatus", 0 },
                    { "serverIP", server.Settings.Host },
                    { "serverPort", server.Socket.Port },
                    { "serverZone", "BCGame" },
                    { "nick", account.Player != null ? account.Player.Nick : account.Nick },
                    { "lastTimeLogin", account.LastTimeLogin },
                    { "chat_config", new Dictionary<string, object> { { "ip", server.Settings.Host }, { "port", server.Socket.Port }, { "zone", "BCChat" } } },
                    { "battle_config", new Dictionary<string, object> { { "ip", server.Settings.Host }, { "port", server.Socket.Port }, { "zone", "BCBattle" } } },
                };
                account.LastTimeLogin = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                return new Dictionary<string, object>
                {
                    { "username", account.UserName },
                    { "webServiceToken", account.Token },
                    { "uid", account.Uid },
                    { "nick", account.Nick },
                    { "sync", account.FacebookId != null },
                    { "fbId", account.FacebookId ?? "" },
                    { "phone", account.Phone },
                    { "cmnd", account.Cmnd },
                    { "email", account.Email },
                    { "isGetGiftUpdateInfo", account.GotUpdateInfoGift ? 1 : 0 },
                    { "countDownViewAd", 0 },
                    { "totalAdViewToday", 0 },
                    { "serverData", serverInfo },
                    { "serverQCData", new Dictionary<string, object>(serverInfo) { ["serverCode"] = "BC1-QC" } },
                };
            }
        }

        /// <summary>GET_CAPTCHA_INFO: cId and the url of its captcha (plain text) on this server.</summary>
        object GetCaptchaInfo(JObject data)
        {
            var id = state.NewCaptcha();
            return new Dictionary<string, object> { { "cId", id }, { "url", server.BaseUrl + "/captcha/" + id } };
        }

        /// <summary>REGISTER: username, password, confirmPassword, nick, cId, captcha; BCGameService.Register reads ec and message.</summary>
        object Register(JObject data)
        {
            var account = state.Register(Str(data, "username"), Str(data, "password"), Str(data, "confirmPassword"), Str(data, "nick"), Str(data, "cId"), Str(data, "captcha"));
            return new Dictionary<string, object> { { "ec", 0 }, { "message", "ID_GUI_REGISTER_SUCCESS" }, { "username", account.UserName }, { "uid", account.Uid } };
        }

        /// <summary>FORGOT_PASSWORD: username and email must match an account; BCGameService.ForgotPassword reads code and message.</summary>
        object ForgotPassword(JObject data)
        {
            var account = state.ForgotPassword(Str(data, "username"), Str(data, "email"));
            return new Dictionary<string, object> { { "code", 0 }, { "message", "ID_GUI_FORGOT_PASSWORD_SENT" }, { "email", account.Email } };
        }

        /// <summary>LOGIN_GAME: uid is the player id, gameServerId the game server.</summary>
        object LoginGame(JObject data)
        {
            var account = state.FindByPlayerId(Int(data, "uid"));
            if (account == null) throw new ServerError(3, "ID_GUI_LOGIN_USER_NOT_FOUND");
            return new Dictionary<string, object> { { "uid", account.Player.PlayerId }, { "gameServerId", Int(data, "gameServerId") } };
        }

        /// <summary>LANGUAGE_CHANGE (web): the account of webServiceToken takes the language; BCGameService.SendChangeLanguage reads code.</summary>
        object LanguageChange(JObject data)
        {
            var account = state.FindByToken(Str(data, "webServiceToken"));
            if (account == null) throw new ServerError(11, "ID_GUI_LOGIN_TOKEN_INVALID");
            var language = Str(data, "language");
            if (string.IsNullOrEmpty(language)) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
            account.Language = language;
            return new Dictionary<string, object> { { "code", 0 }, { "language", account.Language } };
        }

        /// <summary>REGISTER_PUSH_NOTIFY: keeps the device's push token and answers the registration (uid, notifyId, pushNotifyToken, deviceId); the stand-in sends no pushes.</summary>
        object RegisterPushNotify(JObject data)
        {
            var device = Str(data, "deviceId");
            if (string.IsNullOrEmpty(device) || string.IsNullOrEmpty(Str(data, "pushNotifyToken"))) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
            PushTokens[device] = Str(data, "pushNotifyToken");
            return new Dictionary<string, object> { { "uid", Int(data, "uid") }, { "notifyId", Str(data, "notifyId") }, { "pushNotifyToken", Str(data, "pushNotifyToken") }, { "deviceId", device } };
        }

        object UpdateFirstOpen(JObject data)
        {
            var device = (string)data["deviceId"];
            if (string.IsNullOrEmpty(device)) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
            bool first = OpenedDevices.Add(device);
            return new Dictionary<string, object> { { "deviceId", device }, { "first_open", first ? 1 : 0 } };
        }
    }
}
