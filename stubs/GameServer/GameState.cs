// Stand-in for the game's servers: the shared state (accounts, players, inventory, captchas, online sessions) behind the web service and the game zone.
using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace GameServer
{
    public class Account
    {
        public int Uid;
        public string UserName;
        public string Password;
        public string Nick;
        public string Email = "";
        public string Phone = "";
        public string Cmnd = "";
        public string Token;
        public string DeviceId;
        public string FacebookId;
        public string Language = "vn";
        public string LastTimeLogin = "";
        public Player Player;
        public bool GotUpdateInfoGift;
    }

    public class Player
    {
        public int PlayerId;
        public string Nick;
        public int Level = 1;
        public long Exp;
        public int Vip;
        public long VipExp;
        public long Gold;
        public long Gem;
        public long Medal;
        public long Ticket;
        public long Charm;
        public int ActiveGun;
        public int ActiveGunGroup;
        public int ActiveWing;
        public int AchievementTitleId;
        public string Avatar;
        public int AvatarBorder;
        public readonly Dictionary<int, long> Wings = new Dictionary<int, long>();
        /// <summary>Guns owned (as Wings): id → when the rent runs out (ms), 0 for good.</summary>
        public readonly Dictionary<int, long> Guns = new Dictionary<int, long>();
        /// <summary>Consumable item id → quantity.</summary>
        public readonly Dictionary<int, int> Consumables = new Dictionary<int, int>();
        /// <summary>Days logged in (the daily wheels each need some); quest "type_target" → quantity this week; weekly milestones received.</summary>
        public int LoginDays = 1;
        public readonly Dictionary<string, long> QuestProgress = new Dictionary<string, long>();
        public readonly HashSet<int> EventReceived = new HashSet<int>();
        /// <summary>The daily wheels' results (wheel → bonus id) until the spin; the day of the last spin.</summary>
        public Dictionary<int, int> WheelResult;
        public DateTime WheelDay;
        public string Key1, Key2, Key3;
    }

    public class GameState
    {
        public readonly object Sync = new object();
        public readonly Catalogue Catalogue;
        public readonly LobbyService Lobby;
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Captcha id → its text.</summary>
        public readonly Dictionary<string, string> Captchas = new Dictionary<string, string>();
        /// <summary>The game zone's logged-in sessions by user name.</summary>
        readonly Dictionary<string, ClientSession> online = new Dictionary<string, ClientSession>(StringComparer.OrdinalIgnoreCase);
        readonly Random random = new Random();
        int nextUid = 1;
        int nextPlayerId = 100001;
        int nextCaptcha = 1;

        public GameState(Catalogue catalogue = null)
        {
            Catalogue = catalogue ?? new Catalogue();
            Lobby = new LobbyService(this);
            var a = AddAccount("player1", "123456", "Captain");
            a.Email = "player1@example.com";
            var p = CreatePlayer(a, a.Nick);
            p.Level = 5; p.Exp = 1200; p.Gold = 50000; p.Gem = 120; p.Medal = 3; p.Ticket = 2;
            p.Consumables[1] = 2;
            p.Consumables[85] = 5;
            p.LoginDays = 7;
            p.QuestProgress["1_0"] = 30;
            var b = AddAccount("player2", "123456", "Sailor");
            b.Email = "player2@example.com";
            p = CreatePlayer(b, b.Nick);
            p.Level = 12; p.Exp = 4000; p.Vip = 1; p.VipExp = 300; p.Gold = 250000; p.Gem = 800; p.Medal = 15; p.Ticket = 6; p.Charm = 40;
            p.LoginDays = 3;
            p.Consumables[102] = 3;
        }

        Account AddAccount(string userName, string password, string nick)
        {
            var account = new Account { Uid = nextUid++, UserName = userName, Password = password, Nick = nick };
            Accounts[userName] = account;
            return account;
        }

        string NewToken()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>Web LOGIN with user name and password; a new login token each time.</summary>
        public Account Login(string userName, string password)
        {
            lock (Sync)
            {
                Account account;
                if (string.IsNullOrEmpty(userName) || !Accounts.TryGetValue(userName, out account)) throw new ServerError(3, "ID_GUI_LOGIN_USER_NOT_FOUND");
                if (account.Password != password) throw new ServerError(4, "ID_GUI_LOGIN_WRONG_PASSWORD");
                account.Token = NewToken();
                return account;
            }
        }

        /// <summary>Web LOGIN as a guest: one account per device, reused next time.</summary>
        public Account LoginDevice(string deviceId)
        {
            lock (Sync)
            {
                if (string.IsNullOrEmpty(deviceId)) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
                Account account = null;
                foreach (var a in Accounts.Values) if (a.DeviceId == deviceId && a.FacebookId == null && a.Password == null) account = a;
                if (account == null)
                {
                    int uid = nextUid;
                    account = AddAccount("guest" + uid, null, "Guest" + uid);
                    account.DeviceId = deviceId;
                }
                account.Token = NewToken();
                return account;
            }
        }

        /// <summary>The id in a token of the Facebook stand-in; any other token names itself.</summary>
        internal static string FacebookId(string token) { return token.StartsWith(FB.TokenPrefix, StringComparison.Ordinal) ? token.Substring(FB.TokenPrefix.Length) : token; }

        /// <summary>Web LOGIN with a token of the Facebook stand-in: a new account for a new id.</summary>
        public Account LoginFacebook(string facebookToken)
        {
            lock (Sync)
            {
                if (string.IsNullOrEmpty(facebookToken)) throw new ServerError(5, "ID_LOGIN_FACEBOOK_ERROR");
                string facebookId = FacebookId(facebookToken);
                Account account = null;
                foreach (var a in Accounts.Values) if (a.FacebookId == facebookId) account = a;
                if (account == null)
                {
                    int uid = nextUid;
                    account = AddAccount("fb" + uid, null, "Fisher" + uid);
                    account.FacebookId = facebookId;
                }
                account.Token = NewToken();
                return account;
            }
        }

        /// <summary>GET_CAPTCHA_INFO: a new captcha id and its text.</summary>
        public string NewCaptcha()
        {
            lock (Sync)
            {
                string id = (nextCaptcha++).ToString();
                Captchas[id] = random.Next(1000, 10000).ToString();
                return id;
            }
        }

        public string CaptchaText(string id)
        {
            lock (Sync)
            {
                string text;
                return id != null && Captchas.TryGetValue(id, out text) ? text : null;
            }
        }

        public Account Register(string userName, string password, string confirmPassword, string nick, string captchaId, string captcha)
        {
            lock (Sync)
            {
                if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password)) throw new ServerError(6, "ID_GUI_LOGIN_EMPTY_FIELDS");
                if (password != confirmPassword) throw new ServerError(8, "ID_GUI_REGISTER_PASSWORD_NOT_MATCH");
                if (Accounts.ContainsKey(userName)) throw new ServerError(9, "ID_GUI_REGISTER_USER_EXISTS");
                string text;
                if (captchaId == null || !Captchas.TryGetValue(captchaId, out text) || text != captcha) throw new ServerError(7, "ID_GUI_REGISTER_WRONG_CAPTCHA");
                Captchas.Remove(captchaId);
                return AddAccount(userName, password, string.IsNullOrEmpty(nick) ? userName : nick);
            }
        }

        public Account ForgotPassword(string userName, string email)
        {
            lock (Sync)
            {
                Account account;
                if (string.IsNullOrEmpty(userName) || !Accounts.TryGetValue(userName, out account) || account.Password == null) throw new ServerError(3, "ID_GUI_LOGIN_USER_NOT_FOUND");
                if (string.IsNullOrEmpty(email) || !string.Equals(account.Email, email, StringComparison.OrdinalIgnoreCase)) throw new ServerError(10, "ID_GUI_FORGOT_PASSWORD_WRONG_EMAIL");
                return account;
            }
        }

        public Account FindByToken(string token)
        {
            lock (Sync)
            {
                if (string.IsNullOrEmpty(token)) return null;
                foreach (var a in Accounts.Values) if (a.Token == token) return a;
                return null;
            }
        }

        public Account FindByPlayerId(int playerId)
        {
            lock (Sync)
            {
                foreach (var a in Accounts.Values) if (a.Player != null && a.Player.PlayerId == playerId) return a;
                return null;
            }
        }

        /// <summary>The game zone's login: the user name and the current web login token must match.</summary>
        public Account ZoneLogin(string userName, string token)
        {
            lock (Sync)
            {
                Account account;
                if (string.IsNullOrEmpty(userName) || !Accounts.TryGetValue(userName, out account) || string.IsNullOrEmpty(token) || account.Token != token) throw new ServerError("ID_GUI_LOGIN_TOKEN_INVALID");
                return account;
            }
        }

        /// <summary>CREATE_CHARACTER: a new player with the catalogue's defaults.</summary>
        public Player CreatePlayer(Account account, string nick)
        {
            lock (Sync)
            {
                if (account.Player != null) return account.Player;
                account.Player = new Player
                {
                    PlayerId = nextPlayerId++,
                    Nick = string.IsNullOrEmpty(nick) ? account.Nick : nick,
                    ActiveGun = Catalogue.DefaultGun,
                    ActiveGunGroup = Catalogue.DefaultGunGroup,
                    Avatar = Catalogue.DefaultAvatar,
                    AvatarBorder = Catalogue.DefaultAvatarBorder,
                    Gold = 10000,
                };
                account.Player.Guns[Catalogue.DefaultGun] = 0;
                NewSecretKeys(account.Player);
                return account.Player;
            }
        }

        void NewSecretKeys(Player p)
        {
            p.Key1 = Guid.NewGuid().ToString("N").Substring(0, 16);
            p.Key2 = Guid.NewGuid().ToString("N").Substring(0, 16);
            p.Key3 = Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        /// <summary>Exp to reach the next level (stand-in rule: 1000 per level).</summary>
        public static long LevelTotalExp(int level) { return 1000L * Math.Max(1, level); }

        /// <summary>VIP exp to reach the next VIP level (stand-in rule: 1000 per VIP level).</summary>
        public static long VipLevelTotalExp(int vip) { return 1000L * (vip + 1); }

        public static long NowMs() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

        /// <summary>What PlayerInfo.Parse reads: time_server, playerBase (PlayerBaseInfo.Parse + key1..key3), inventory (Inventory.Parse).</summary>
        public Dictionary<string, object> UserInfo(Account account)
        {
            lock (Sync)
            {
                var p = account.Player;
                NewSecretKeys(p);
                var playerBase = Resources(p);
                playerBase["PlayerId"] = (long)p.PlayerId;
                playerBase["Nick"] = p.Nick;
                playerBase["Active_Gun"] = (long)p.ActiveGun;
                playerBase["Active_GunGroup"] = (long)p.ActiveGunGroup;
                playerBase["Active_Wing"] = (long)p.ActiveWing;
                playerBase["AchievementTitleID"] = (long)p.AchievementTitleId;
                playerBase["Avatar"] = p.Avatar;
                playerBase["AvatarBorder"] = (long)p.AvatarBorder;
                playerBase["WingActiveList"] = LobbyService.ExpValues(p.Wings);
                playerBase["GunActiveList"] = LobbyService.ExpValues(p.Guns);
                playerBase["key1"] = p.Key1;
                playerBase["key2"] = p.Key2;
                playerBase["key3"] = p.Key3;
                return new Dictionary<string, object>
                {
                    { "time_server", NowMs() },
                    { "playerBase", playerBase },
                    { "inventory", Inventory(p) },
                };
            }
        }

        /// <summary>The resource keys of UPDATE_USER_RESOURCE (as BCGameController reads them), also part of playerBase.</summary>
        internal static Dictionary<string, object> Resources(Player p)
        {
            return new Dictionary<string, object>
            {
                { "Gold", p.Gold },
                { "gem", p.Gem },
                { "medal", p.Medal },
                { "ticket", p.Ticket },
                { "charm", p.Charm },
                { "Level", (long)p.Level },
                { "Exp", p.Exp },
                { "level_total_exp", LevelTotalExp(p.Level) },
                { "vip_level", (long)p.Vip },
                { "vip_exp", p.VipExp },
                { "vip_level_total_exp", VipLevelTotalExp(p.Vip) },
            };
        }

        /// <summary>What Inventory.Parse reads: ListConsumable, each item as the catalogue's consumable with the player's quantity.</summary>
        Dictionary<string, object> Inventory(Player p)
        {
            var list = new List<object>();
            var ids = new List<int>(p.Consumables.Keys);
            ids.Sort();
            foreach (var id in ids) list.Add(ConsumableItem(id, p.Consumables[id]));
            return new Dictionary<string, object> { { "ListConsumable", list } };
        }

        internal Dictionary<string, object> ConsumableItem(int id, int quantity)
        {
            Newtonsoft.Json.Linq.JObject item;
            var d = new Dictionary<string, object> { { "Id", (long)id }, { "quantity", (long)quantity } };
            if (Catalogue.Consumables.TryGetValue(id, out item))
            {
                d["itemGroupType"] = (long)item["itemGroupType"];
                d["shop_id"] = (long)item["shop_id"];
                d["BaseID"] = (long)item["BaseID"];
                d["Asset"] = (string)item["Asset"];
                d["PriorityOrder"] = (long)item["PriorityOrder"];
                d["SubType"] = (long)item["SubType"];
            }
            return d;
        }

        public void SetOnline(string userName, ClientSession session)
        {
            lock (Sync) online[userName] = session;
        }

        public void SetOffline(string userName, ClientSession session)
        {
            lock (Sync)
            {
                ClientSession current;
                if (online.TryGetValue(userName, out current) && current == session) online.Remove(userName);
            }
        }

        public ClientSession Session(string userName)
        {
            lock (Sync)
            {
                ClientSession s;
                return userName != null && online.TryGetValue(userName, out s) && s.Connected ? s : null;
            }
        }

        /// <summary>Told the user name after a player's resources changed.</summary>
        public event Action<string> ResourcesChanged;

        /// <summary>Changes a player's gold and gems by the given deltas (not below 0) and pushes UPDATE_USER_RESOURCE to the player's session, and GEM_NOTIFY for gems credited.</summary>
        public void ChangeResources(string userName, long gold, long gem)
        {
            Dictionary<string, object> data;
            lock (Sync)
            {
                Account account;
                if (userName == null || !Accounts.TryGetValue(userName, out account) || account.Player == null) throw new ArgumentException("no player " + userName);
                var p = account.Player;
                p.Gold = Math.Max(0, p.Gold + gold);
                p.Gem = Math.Max(0, p.Gem + gem);
                data = Resources(p);
            }
            var session = Session(userName);
            if (session != null) session.Push("UPDATE_USER_RESOURCE", data);
            if (session != null && gem > 0) session.Push("GEM_NOTIFY", new Dictionary<string, object> { { "loc_id", "ID_GUI_GEM_NOTIFY" }, { "param", new List<object> { gem } } });
            if (ResourcesChanged != null) ResourcesChanged(userName);
        }

        /// <summary>FORCE_APP KickUser: the client shows the message and logs out.</summary>
        public void KickUser(string userName, string message)
        {
            var session = Session(userName);
            if (session != null) session.Push("FORCE_APP", new Dictionary<string, object> { { "type", 0L }, { "message", message } });
        }
    }
}
