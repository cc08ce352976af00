// Stand-in for the game's servers: the game zone "BCGame" (login with the web login token, CREATE_CHARACTER, GET_USER_INFO, lobby requests and pushes).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class GameZone : ISessionZone
    {
        readonly GameState state;

        public GameZone(GameState state)
        {
            this.state = state;
        }

        static string Str(Dictionary<string, object> data, string key)
        {
            object value;
            return data != null && data.TryGetValue(key, out value) && value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : null;
        }

        Account AccountOf(ClientSession s)
        {
            var account = s.State as Account;
            if (account == null) throw new ServerError("ID_GUI_LOGIN_TOKEN_INVALID");
            return account;
        }

        /// <summary>The user name and the account's current web login token must match.</summary>
        public Dictionary<string, object> Login(ClientSession s, string user, string pass, Dictionary<string, object> loginParams)
        {
            var account = state.ZoneLogin(user, pass);
            s.State = account;
            return new Dictionary<string, object>();
        }

        /// <summary>A new account is asked to CREATE_CHARACTER; an account with a player gets GET_USER_INFO.</summary>
        public void LoggedIn(ClientSession s)
        {
            var account = AccountOf(s);
            state.SetOnline(account.UserName, s);
            if (account.Player == null) s.Push("CREATE_CHARACTER", new Dictionary<string, object> { { "username", account.UserName }, { "nick", account.Nick } });
            else s.Push("GET_USER_INFO", state.UserInfo(account));
        }

        public Dictionary<string, object> Request(ClientSession s, string cmd, Dictionary<string, object> data)
        {
            var account = AccountOf(s);
            switch (cmd)
            {
                case "CREATE_CHARACTER":
                    // no answer: the client's answer handler for CREATE_CHARACTER would ask again; the new player comes as GET_USER_INFO
                    if (account.Player != null) throw new ServerError(20, "ID_GUI_CHARACTER_EXISTS");
                    state.CreatePlayer(account, Str(data, "nick"));
                    s.Push("GET_USER_INFO", state.UserInfo(account));
                    return null;
                case "GET_TIME_SERVER":
                    return new Dictionary<string, object> { { "time_server", GameState.NowMs() } };
                case "BROADCAST_READY":
                    return new Dictionary<string, object>();
                case "LANGUAGE_CHANGE":
                    var language = Str(data, "language");
                    if (string.IsNullOrEmpty(language)) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
                    lock (state.Sync) account.Language = language;
                    return new Dictionary<string, object> { { "language", language } };
                case "GET_EVENT_SUMMARY":
                    return state.EventSummary(account);
                case "JOINED_EXTEND_SERVER":
                case "LEFT_EXTEND_SERVER":
                    // the client tells that it enters or leaves the battle server; no answer is read
                    return null;
            }
            throw new ServerError(1, "ID_GUI_UNKNOWN_COMMAND");
        }

        public void Left(ClientSession s)
        {
            var account = s.State as Account;
            if (account == null) return;
            state.SetOffline(account.UserName, s);
        }
    }
}
