// Stand-in for the game's servers: the lobby popups' requests (mail, leaderboard, friends, nick, avatar, life quests, VIP info, shop and quick buy;
// events, daily wheel, card puzzle and badges in LobbyServiceEvents.cs) and the account's web commands (password, contact info, gift code,
// Facebook link), computed from the players' state and the game's config JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class LobbyService
    {
        /// <summary>suite_common ids: the contact-info and Facebook-link rewards (sent in the service config) and the welcome letter.</summary>
        public const int UpdateInfoSuite = 1, LinkFacebookSuite = 2, WelcomeSuite = 2;
        /// <summary>Consumable given by a friend's gift.</summary>
        const int GiftConsumable = 2;
        /// <summary>VND per VIP exp.</summary>
        const float ExchangeRate = 100f;
        /// <summary>Gift code → suite_common id, usable once per player.</summary>
        public static readonly Dictionary<string, int> GiftCodes = new Dictionary<string, int> { { "BC2024", 1 } };

        readonly GameState state;
        readonly Dictionary<int, PlayerLobby> lobbies = new Dictionary<int, PlayerLobby>();
        readonly Dictionary<string, Func<Account, Dictionary<string, object>, Dictionary<string, object>>> requests;
        int nextMail = 1;

        public LobbyService(GameState state)
        {
            this.state = state;
            requests = new Dictionary<string, Func<Account, Dictionary<string, object>, Dictionary<string, object>>>
            {
                { "GET_LEADERBOARD", Leaderboard },
                { "CHANGE_USER_NICK", ChangeNick },
                { "CHANGE_AVATAR", ChangeAvatar },
                { "GET_LIST_LIFE_QUEST", (a, d) => List(Config("quest_life").Select(q => Quest(a, (JObject)q))) },
                { "RECEIVE_LIFE_QUEST_REWAWRD", ReceiveQuest },
                { "OPEN_VIP_INFO", VipInfo },
                { "BUY_SHOP_ITEM", BuyShopItem },
                { "GET_LIST_ACHIEVEMENT", (a, d) => List(Config("achivement").Select(x => Achievement(a, (JObject)x))) },
                { "RECEIVE_ACHIEVEMENT_REWAWRD", ReceiveAchievement },
                { "CHANGE_ACHIEVEMENT_TITLE", ChangeAchievementTitle },
                { "GET_EVENT_SUMMARY", (a, d) => Summary(a.Player) },
                { "GET_EVENTS_DETAIL", (a, d) => Detail(a.Player, Int(d, "type")) },
                { "RECEIVE_REWARD_EVENT", (a, d) => ReceiveReward(a, Int(d, "type"), Int(d, "eventDetailId")) },
                { "GET_EVENT_DAILY_WHEEL", (a, d) => DailyWheel(a.Player) },
                { "EVENT_DAILY_WHEEL_SPIN", (a, d) => SpinWheel(a) },
                { "USE_CONSUMABLE_ITEM", (a, d) => Use(a, Int(d, "id")) },
                { "CARD_PUZZLE_SHOW", (a, d) => PuzzleShow(a.Player, Int(d, "shop_id")) },
                { "CARD_PUZZLE_USE", (a, d) => PuzzleUse(a, Int(d, "shop_id"), Int(d, "id")) },
                { "BROADCAST_READY", (a, d) => new Dictionary<string, object>() },
            };
            foreach (var cmd in new[] { "GET_ALL_MAIL", "MAIL_READ", "MAIL_READ_ALL", "MAIL_RECEIVE", "MAIL_RECEIVE_ALL", "MAIL_DELETE", "MAIL_DELETE_ALL" })
                requests[cmd] = (a, d) => Mail(a, d, cmd);
            foreach (var cmd in new[] { "FRIEND_GET_FRIEND_LIST", "FRIEND_GET_REQUEST_LIST", "FRIEND_GET_RECOMMEND_LIST", "FRIEND_SEND_REQUEST", "FRIEND_ACCEPT_REQUEST", "FRIEND_DENY_REQUEST", "FRIEND_SEND_GIFT", "FRIEND_RECEIVE_GIFT", "FRIEND_REMOVE", "FRIEND_SEND_CHAT" })
                requests[cmd] = (a, d) => Friend(a, d, cmd);
            SkinRequests();
        }

        public bool Handles(string cmd) { return requests.ContainsKey(cmd); }

        /// <summary>Answers a lobby command, after pushing what it changed and the badges (GET_ALL_NOTIFY_DATA).</summary>
        public Dictionary<string, object> Request(Account account, string cmd, Dictionary<string, object> data)
        {
            lock (state.Sync)
            {
                var answer = requests[cmd](account, data);
                Push(account, "GET_ALL_NOTIFY_DATA", Notify(account.Player));
                return answer;
            }
        }

        public Dictionary<string, Func<JObject, object>> WebHandlers()
        {
            return new Dictionary<string, Func<JObject, object>>
            {
                { "CHANGE_PASSWORD", ChangePassword },
                { "CHANGE_PHONE_AND_CMND", ChangeContact },
                { "USER_USE_CODE", UseCode },
                { "LINK_ACCOUNT", LinkAccount },
            };
        }

        static int Int(Dictionary<string, object> d, string key)
        {
            object v;
            return d != null && d.TryGetValue(key, out v) && v != null ? Convert.ToInt32(v) : 0;
        }

        static Dictionary<string, object> List(IEnumerable<object> items)
        {
            return new Dictionary<string, object> { { "items", items.ToList() } };
        }

        internal static Dictionary<string, object> Item(int itemGroupType, long shopId, long quantity)
        {
            return new Dictionary<string, object> { { "itemGroupType", (long)itemGroupType }, { "shop_id", shopId }, { "quantity", quantity } };
        }

        JToken Config(string name)
        {
            return state.Catalogue.Read(name)["items"];
        }

        internal List<object> SuiteItems(int suiteId)
        {
            var suite = Config("suite_common").FirstOrDefault(s => (int)s["SuiteCommonId"] == suiteId);
            return suite == null ? new List<object>() : (List<object>)JsonPlain.ToPlain(suite["ListItem"]);
        }

        public PlayerLobby Lobby(Account a)
        {
            PlayerLobby lobby;
            if (!lobbies.TryGetValue(a.Player.PlayerId, out lobby))
            {
                lobby = lobbies[a.Player.PlayerId] = new PlayerLobby();
                lobby.Mails.Add(NewMail("ID_MAIL_TITLE_WELCOME", "ID_MAIL_DESC_WELCOME", SuiteItems(WelcomeSuite)));
            }
            return lobby;
        }

        void Push(Account a, string cmd, Dictionary<string, object> data)
        {
            var session = state.Session(a.UserName);
            if (session != null) session.Push(cmd, data);
        }

        /// <summary>Gives the items ({itemGroupType, shop_id, quantity}) and pushes the new resources and the changed inventory items.</summary>
        internal void Grant(Account a, IEnumerable<object> items)
        {
            var p = a.Player;
            var changed = new List<object>();
            foreach (Dictionary<string, object> item in items)
            {
                long quantity = Convert.ToInt64(item["quantity"]);
                int shopId = Int(item, "shop_id");
                switch (Int(item, "itemGroupType"))
                {
                    case 1:
                        long skills;
                        Lobby(a).Skills.TryGetValue(shopId, out skills);
                        Lobby(a).Skills[shopId] = skills + quantity;
                        break;
                    case 2:
                        var id = ConsumableId(shopId);
                        int owned;
                        p.Consumables.TryGetValue(id, out owned);
                        p.Consumables[id] = owned + (int)quantity;
                        changed.Add(state.ConsumableItem(id, p.Consumables[id]));
                        break;
                    case 5: p.Gold += quantity; break;
                    case 6: p.Gem += quantity; break;
                    case 7: p.Ticket += quantity; break;
                    case 8: p.Medal += quantity; break;
                    case 9: p.Charm += quantity; break;
                }
            }
            Push(a, "UPDATE_USER_RESOURCE", GameState.Resources(p));
            if (changed.Count > 0) Push(a, "UPDATE_INVENTORY", new Dictionary<string, object> { { "ListConsumable", changed } });
        }

        internal int ConsumableId(int shopId)
        {
            foreach (var c in state.Catalogue.Consumables.Values) if ((int)c["shop_id"] == shopId) return (int)c["Id"];
            throw new ServerError(4, "ID_GUI_SHOP_ITEM_UNAVAILABLE");
        }

        /// <summary>Takes quantity of a consumable and pushes what is left.</summary>
        internal void Take(Account a, int id, int quantity)
        {
            var p = a.Player;
            p.Consumables[id] -= quantity;
            Push(a, "UPDATE_INVENTORY", new Dictionary<string, object> { { "ListConsumable", new List<object> { state.ConsumableItem(id, p.Consumables[id]) } } });
            if (p.Consumables[id] == 0) p.Consumables.Remove(id);
        }

        Mail NewMail(string title, string desc, List<object> items)
        {
            return new Mail { Id = nextMail++, Title = title, Desc = desc, Items = items, Date = DateTime.Now };
        }

        /// <summary>What MailItemData reads; date in milliseconds and date_expired in ticks, both from 0001-01-01.</summary>
        static object MailInfo(Mail m)
        {
            return new Dictionary<string, object>
            {
                { "id", m.Id }, { "title_loc_id", m.Title }, { "desc_loc_id", m.Desc }, { "status", m.Status }, { "items", m.Items },
                { "date", m.Date.Ticks / TimeSpan.TicksPerMillisecond }, { "date_expired", m.Date.AddDays(30).Ticks },
            };
        }

        /// <summary>A letter from the game with gold, pushed as UPDATE_NEW_MAIL.</summary>
        public void SendMail(string userName, long gold)
        {
            lock (state.Sync)
            {
                Account a;
                if (!state.Accounts.TryGetValue(userName, out a) || a.Player == null) throw new ArgumentException("no player " + userName);
                var mail = NewMail("ID_MAIL_TITLE_GIFT", "ID_MAIL_DESC_GIFT", new List<object> { Item(5, 0, gold) });
                Lobby(a).Mails.Add(mail);
                Push(a, "UPDATE_NEW_MAIL", new Dictionary<string, object> { { "mails", new List<object> { MailInfo(mail) } } });
            }
        }

        /// <summary>Each mail command answers the mailbox as it is after the command.</summary>
        Dictionary<string, object> Mail(Account a, Dictionary<string, object> d, string cmd)
        {
            var mails = Lobby(a).Mails;
            var targets = mails.ToList();
            if (cmd != "GET_ALL_MAIL" && !cmd.EndsWith("_ALL"))
            {
                targets = mails.FindAll(m => m.Id == Int(d, "id"));
                if (targets.Count == 0) throw new ServerError(30, "ID_GUI_MAIL_NOT_FOUND");
            }
            switch (cmd)
            {
                case "MAIL_READ":
                case "MAIL_READ_ALL":
                    foreach (var m in targets) m.Status = Math.Max(m.Status, 1);
                    break;
                case "MAIL_RECEIVE":
                case "MAIL_RECEIVE_ALL":
                    targets = targets.FindAll(m => m.Pending);
                    if (targets.Count == 0) throw new ServerError(31, "ID_GUI_MAIL_NO_REWARD");
                    Grant(a, targets.SelectMany(m => m.Items));
                    foreach (var m in targets) m.Status = 2;
                    break;
                case "MAIL_DELETE":
                    if (targets[0].Pending) throw new ServerError(32, "ID_GUI_MAIL_NOT_RECEIVED");
                    mails.Remove(targets[0]);
                    break;
                case "MAIL_DELETE_ALL":
                    mails.RemoveAll(m => !m.Pending);
                    break;
            }
            return new Dictionary<string, object> { { "mails", mails.Select(MailInfo).ToList() } };
        }

        IEnumerable<Account> Players()
        {
            return state.Accounts.Values.Where(a => a.Player != null);
        }

        static Dictionary<string, object> Cell(Account a)
        {
            var p = a.Player;
            return new Dictionary<string, object> { { "id", p.PlayerId }, { "nick", p.Nick }, { "level", p.Level }, { "vip", p.Vip }, { "avatar", p.Avatar } };
        }

        /// <summary>GET_LEADERBOARD type 0 (level): the top 20 by level, then exp; my_rank is the asker's place.</summary>
        Dictionary<string, object> Leaderboard(Account a, Dictionary<string, object> d)
        {
            if (Int(d, "type") != 0) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
            var ranked = Players().OrderByDescending(x => x.Player.Level).ThenByDescending(x => x.Player.Exp).ThenBy(x => x.Player.PlayerId).ToList();
            var result = List(ranked.Take(20).Select((x, i) =>
            {
                var cell = Cell(x);
                cell["rank"] = i + 1;
                return cell;
            }));
            result["my_rank"] = ranked.IndexOf(a) + 1;
            return result;
        }

        Dictionary<string, object> Friend(Account a, Dictionary<string, object> d, string cmd)
        {
            var me = Lobby(a);
            int myId = a.Player.PlayerId;
            switch (cmd)
            {
                case "FRIEND_GET_FRIEND_LIST":
                    return List(Players().Where(x => me.Friends.Contains(x.Player.PlayerId)).Select(x =>
                    {
                        var cell = Cell(x);
                        cell["can_send_gift"] = !Lobby(x).Gifts.Contains(myId);
                        cell["has_gift"] = me.Gifts.Contains(x.Player.PlayerId);
                        return cell;
                    }));
                case "FRIEND_GET_REQUEST_LIST":
                    return List(Players().Where(x => me.Requests.Contains(x.Player.PlayerId)).Select(Cell));
                case "FRIEND_GET_RECOMMEND_LIST":
                    return List(Players().Where(x => x != a && !me.Friends.Contains(x.Player.PlayerId) && !me.Requests.Contains(x.Player.PlayerId)
                        && !Lobby(x).Requests.Contains(myId)).Take(10).Select(Cell));
            }
            var other = state.FindByPlayerId(Int(d, "id"));
            if (other == null || other == a) throw new ServerError(40, "ID_GUI_FRIEND_NOT_FOUND");
            var them = Lobby(other);
            int id = other.Player.PlayerId;
            bool allowed = true;
            switch (cmd)
            {
                case "FRIEND_SEND_REQUEST":
                    allowed = !me.Friends.Contains(id) && !me.Requests.Contains(id) && them.Requests.Add(myId);
                    break;
                case "FRIEND_ACCEPT_REQUEST":
                    allowed = me.Requests.Remove(id) && me.Friends.Add(id) && them.Friends.Add(myId);
                    break;
                case "FRIEND_DENY_REQUEST":
                    allowed = me.Requests.Remove(id);
                    break;
                case "FRIEND_REMOVE":
                    allowed = me.Friends.Remove(id) && them.Friends.Remove(myId);
                    me.Gifts.Remove(id);
                    them.Gifts.Remove(myId);
                    break;
                case "FRIEND_SEND_CHAT":
                    allowed = me.Friends.Contains(id);
                    break;
                case "FRIEND_SEND_GIFT":
                    allowed = me.Friends.Contains(id) && them.Gifts.Add(myId);
                    break;
                case "FRIEND_RECEIVE_GIFT":
                    allowed = me.Gifts.Remove(id);
                    if (allowed) Grant(a, new List<object> { Item(2, (long)state.Catalogue.Consumables[GiftConsumable]["shop_id"], 1) });
                    break;
            }
            if (!allowed) throw new ServerError(41, "ID_GUI_FRIEND_NOT_ALLOWED");
            var answer = new Dictionary<string, object> { { "id", id } };
            if (cmd.EndsWith("_GIFT"))
            {
                answer["quantity"] = 1;
                answer["name"] = GiftConsumable.ToString();
            }
            return answer;
        }

        /// <summary>CHANGE_USER_NICK uses one change-nick card (a consumable of SubType 0).</summary>
        Dictionary<string, object> ChangeNick(Account a, Dictionary<string, object> d)
        {
            var nick = (Convert.ToString(d.ContainsKey("nick") ? d["nick"] : null) ?? "").Trim();
            if (nick.Length < 3 || nick.Length > 16) throw new ServerError(50, "ID_GUI_NICK_INVALID");
            var p = a.Player;
            var card = state.Catalogue.Consumables.Values.Where(c => (int)c["SubType"] == 0).Select(c => (int)c["Id"]).FirstOrDefault(id => p.Consumables.ContainsKey(id) && p.Consumables[id] > 0);
            if (card == 0) throw new ServerError(51, "ID_GUI_NO_CHANGE_NICK_CARD");
            Take(a, card, 1);
            p.Nick = nick;
            return new Dictionary<string, object> { { "nick", nick } };
        }

        Dictionary<string, object> ChangeAvatar(Account a, Dictionary<string, object> d)
        {
            var id = Convert.ToString(d.ContainsKey("id") ? d["id"] : null);
            if (!Config("avatar_info").Any(x => (string)x["Id"] == id)) throw new ServerError(52, "ID_GUI_AVATAR_NOT_FOUND");
            a.Player.Avatar = id;
            return new Dictionary<string, object> { { "id", id } };
        }

        /// <summary>A life quest as LifeQuestItemData reads it; progress by type: 1 wings owned, 2 account linked to Facebook, 3 a wing equipped.</summary>
        Dictionary<string, object> Quest(Account a, JObject quest)
        {
            var item = JsonPlain.ToDictionary(quest);
            var p = a.Player;
            int progress = (int)quest["Type"] == 1 ? p.Wings.Count : (int)quest["Type"] == 2 ? (a.FacebookId != null ? 1 : 0) : (int)quest["Type"] == 3 && p.ActiveWing != 0 ? 1 : 0;
            item["Current"] = Math.Min(progress, (int)quest["Quantity"]);
            item["IsReceived"] = Lobby(a).ReceivedQuests.Contains((int)quest["QuestId"]);
            return item;
        }

        Dictionary<string, object> ReceiveQuest(Account a, Dictionary<string, object> d)
        {
            var quest = Config("quest_life").FirstOrDefault(q => (int)q["QuestId"] == Int(d, "id"));
            if (quest == null) throw new ServerError(53, "ID_GUI_QUEST_NOT_FOUND");
            var item = Quest(a, (JObject)quest);
            if ((bool)item["IsReceived"] || (int)item["Current"] < (int)quest["Quantity"]) throw new ServerError(54, "ID_GUI_QUEST_NOT_COMPLETE");
            Lobby(a).ReceivedQuests.Add((int)quest["QuestId"]);
            Grant(a, SuiteItems((int)quest["SuiteCommonId"]));
            item["IsReceived"] = true;
            return item;
        }

        /// <summary>OPEN_VIP_INFO: the VIP exp still needed for the next level of level_vip_info (0 at the last one) and VND per exp.</summary>
        Dictionary<string, object> VipInfo(Account a, Dictionary<string, object> d)
        {
            var p = a.Player;
            bool next = Config("level_vip_info").Any(v => (int)v["Level"] == p.Vip + 1);
            return new Dictionary<string, object> { { "require_for_next_level", next ? GameState.VipLevelTotalExp(p.Vip) - p.VipExp : 0 }, { "exchange_rate", ExchangeRate } };
        }

        /// <summary>BUY_SHOP_ITEM id (cash_shop Id), quantity: pays Cost × quantity in its Currency (1 gold, 2 gems) and gives the item.</summary>
        Dictionary<string, object> BuyShopItem(Account a, Dictionary<string, object> d)
        {
            var item = Config("cash_shop").FirstOrDefault(x => (int)x["Id"] == Int(d, "id"));
            int quantity = Int(d, "quantity");
            if (item == null || quantity < 1 || (bool)item["IsHidden"]) throw new ServerError(60, "ID_GUI_SHOP_ITEM_NOT_FOUND");
            var p = a.Player;
            long cost = (long)item["Cost"] * quantity;
            Pay(p, cost, (int)item["Currency"] == 2);
            Grant(a, new List<object> { Item((int)item["ItemType"], (long)item["ShopId"], (long)item["Quantity"] * quantity) });
            return new Dictionary<string, object> { { "id", (int)item["Id"] }, { "quantity", quantity } };
        }

        Account ByToken(JObject data)
        {
            var account = state.FindByToken((string)data["webServiceToken"]);
            if (account == null || account.Player == null) throw new ServerError(11, "ID_GUI_LOGIN_TOKEN_INVALID");
            return account;
        }

        object ChangePassword(JObject data)
        {
            var a = ByToken(data);
            if (a.Password == null || a.Password != (string)data["password"]) throw new ServerError(4, "ID_GUI_LOGIN_WRONG_PASSWORD");
            var password = (string)data["newPassword"];
            if (string.IsNullOrEmpty(password) || password.Length < 6) throw new ServerError(12, "ID_GUI_PASSWORD_TOO_SHORT");
            a.Password = password;
            return new Dictionary<string, object> { { "message", "ID_GUI_CHANGE_PASSWORD_SUCCESS" } };
        }

        /// <summary>CHANGE_PHONE_AND_CMND: the first update with something in it gives the UpdateInfoSuite reward.</summary>
        object ChangeContact(JObject data)
        {
            var a = ByToken(data);
            string phone = (string)data["phone"] ?? "", cmnd = (string)data["cmnd"] ?? "", email = (string)data["email"] ?? "";
            if (phone + cmnd + email == "") throw new ServerError(13, "ID_GUI_UPDATE_INFO_EMPTY");
            a.Phone = phone;
            a.Cmnd = cmnd;
            a.Email = email;
            if (!a.GotUpdateInfoGift) Grant(a, SuiteItems(UpdateInfoSuite));
            a.GotUpdateInfoGift = true;
            return new Dictionary<string, object> { { "message", "ID_GUI_UPDATE_INFO_SUCCESS" }, { "isGetGiftUpdateInfo", 1 } };
        }

        object UseCode(JObject data)
        {
            var a = state.FindByPlayerId((int?)data["uid"] ?? 0);
            var code = ((string)data["code"] ?? "").Trim().ToUpperInvariant();
            int suite;
            if (a == null || !GiftCodes.TryGetValue(code, out suite)) throw new ServerError(14, "ID_GUI_GIFT_CODE_INVALID");
            if (!Lobby(a).UsedCodes.Add(code)) throw new ServerError(15, "ID_GUI_GIFT_CODE_USED");
            Grant(a, SuiteItems(suite));
            return new Dictionary<string, object> { { "message", "ID_GUI_GIFT_CODE_SUCCESS" } };
        }

        /// <summary>LINK_ACCOUNT with a token of the Facebook stand-in; the first link gives the LinkFacebookSuite reward.</summary>
        object LinkAccount(JObject data)
        {
            var a = ByToken(data);
            var token = (string)data["facebookToken"];
            if (string.IsNullOrEmpty(token)) throw new ServerError(5, "ID_LOGIN_FACEBOOK_ERROR");
            var facebookId = GameState.FacebookId(token);
            if (a.FacebookId != null || state.Accounts.Values.Any(x => x.FacebookId == facebookId)) throw new ServerError(16, "ID_GUI_FACEBOOK_ALREADY_LINKED");
            a.FacebookId = facebookId;
            Grant(a, SuiteItems(LinkFacebookSuite));
            return new Dictionary<string, object> { { "fbId", facebookId } };
        }
    }
}
