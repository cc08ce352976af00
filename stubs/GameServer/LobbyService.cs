// Stand-in for the game's servers: the lobby's events (weekly milestones, daily wheel), shop, inventory use, card puzzle,
// notify badges and broadcasts, computed from the player's state and the game's config JSON.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using D = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
    public class LobbyService
    {
        /// <summary>EnumEventType: the daily wheel, the weekly milestones.</summary>
        const int WheelEvent = 1, WeeklyEvent = 31;
        /// <summary>EnumNotifyType: the badges of the Event and CardPuzzle buttons.</summary>
        const int EventNotify = 5, CardPuzzleNotify = 17;
        readonly GameState state;
        readonly Random random = new Random();

        public LobbyService(GameState state) { this.state = state; }

        JToken Config(string name) { return JObject.Parse(File.ReadAllText(Path.Combine(state.Catalogue.Folder, name + ".json"))); }

        static int Int(D data, string key) { object v; return data != null && data.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0; }

        JToken Event(int type)
        {
            foreach (var e in state.Catalogue.Events)
                if (e.Key == type) return Config("event_" + e.Key + "_" + e.Value)["items"];
            throw new ServerError(2, "event.is.not.happening");
        }

        JToken Find(JToken list, string key, int value)
        {
            foreach (var item in list) if ((int)item[key] == value) return item;
            throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
        }

        readonly List<int> changedItems = new List<int>();

        /// <summary>Answers a lobby command; then pushes what changed (UPDATE_USER_RESOURCE, UPDATE_INVENTORY) and the badges.</summary>
        public D Request(ClientSession s, Account account, string cmd, D data)
        {
            var p = account.Player;
            D answer;
            lock (state.Sync)
            {
                long gold = p.Gold, gem = p.Gem;
                changedItems.Clear();
                switch (cmd)
                {
                    case "GET_EVENT_SUMMARY": answer = Summary(p); break;
                    case "GET_EVENTS_DETAIL": answer = Detail(p, Int(data, "type")); break;
                    case "RECEIVE_REWARD_EVENT": answer = ReceiveReward(p, Int(data, "type"), Int(data, "eventDetailId")); break;
                    case "GET_EVENT_DAILY_WHEEL": answer = DailyWheel(p); break;
                    case "EVENT_DAILY_WHEEL_SPIN": answer = SpinWheel(p); break;
                    case "BUY_SHOP_ITEM": answer = Buy(p, Int(data, "id"), Int(data, "quantity")); break;
                    case "USE_CONSUMABLE_ITEM": answer = Use(s, p, Int(data, "id")); break;
                    case "CARD_PUZZLE_SHOW": answer = PuzzleShow(p, Int(data, "shop_id")); break;
                    case "CARD_PUZZLE_USE": answer = PuzzleUse(p, Int(data, "shop_id"), Int(data, "id")); break;
                    default: answer = new D(); break;
                }
                if (p.Gold != gold || p.Gem != gem) s.Push("UPDATE_USER_RESOURCE", GameState.Resources(p));
                if (changedItems.Count > 0)
                {
                    var items = new List<object>();
                    foreach (var id in changedItems) items.Add(state.ConsumableItem(id, p.Consumables[id]));
                    s.Push("UPDATE_INVENTORY", new D { { "ListConsumable", items } });
                }
                s.Push("GET_ALL_NOTIFY_DATA", Notify(p));
            }
            return answer;
        }

        /// <summary>GET_EVENT_SUMMARY: each event of the catalogue, with a gift to receive when a milestone is reached or the wheel not yet spun today.</summary>
        D Summary(Player p)
        {
            var list = new List<object>();
            foreach (var e in state.Catalogue.Events)
                list.Add(new D { { "type", e.Key }, { "event_id", e.Value }, { "is_hide", 0 }, { "isHaveGiftReceive", Gifts(p, e.Key) > 0 ? 1 : 0 } });
            return new D { { "listEvent", list } };
        }

        int Gifts(Player p, int type)
        {
            if (type == WheelEvent) return p.WheelDay == DateTime.UtcNow.Date ? 0 : 1;
            int n = 0;
            if (type == WeeklyEvent)
                foreach (var m in Event(type)["details"]) if (Status(p, m) == 1) n++;
            return n;
        }

        /// <summary>EnumMilestoneStatus: 0 not reached, 1 reached, 2 received.</summary>
        static int Status(Player p, JToken milestone)
        {
            if (p.EventReceived.Contains((int)milestone["event_detail_id"])) return 2;
            return Progress(p, milestone) >= (long)milestone["quest_quantity"] ? 1 : 0;
        }

        static long Progress(Player p, JToken milestone)
        {
            long n;
            p.QuestProgress.TryGetValue(milestone["quest_type"] + "_" + milestone["quest_target"], out n);
            return n;
        }

        /// <summary>GET_EVENTS_DETAIL: each milestone's quantity and status; for the wheels, the login days and whether each is open today.</summary>
        D Detail(Player p, int type)
        {
            var list = new List<object>();
            foreach (var m in Event(type)["details"])
            {
                bool wheel = type == WheelEvent;
                int status = wheel ? ((int)m["login_days"] > p.LoginDays ? 0 : 2 - Gifts(p, type)) : Status(p, m);
                list.Add(new D { { "eventDetailId", (int)m["event_detail_id"] }, { "quantity", wheel ? p.LoginDays : Progress(p, m) }, { "status", status } });
            }
            return new D { { "details", list } };
        }

        D ReceiveReward(Player p, int type, int detailId)
        {
            var milestone = Find(Event(type)["details"], "event_detail_id", detailId);
            if (Status(p, milestone) != 1) throw new ServerError(3, Status(p, milestone) == 2 ? "ID_GUI_ALREADY_RECEIVE" : "ID_GUI_EVENT_NOT_REACHED");
            p.EventReceived.Add(detailId);
            foreach (var item in Find(Config("suite_common")["items"], "SuiteCommonId", (int)milestone["suite_common_id"])["ListItem"])
                Credit(p, (int)item["itemGroupType"], (int)item["shop_id"], (int)item["quantity"]);
            return new D();
        }

        /// <summary>Adds an item of the given EnumItemType: a resource, or a consumable by its shop id.</summary>
        void Credit(Player p, int type, int shopId, int quantity)
        {
            switch (type)
            {
                case 2: AddConsumable(p, ConsumableId(shopId), quantity); break;
                case 5: p.Gold += quantity; break;
                case 6: p.Gem += quantity; break;
                case 7: p.Ticket += quantity; break;
                case 8: p.Medal += quantity; break;
                case 9: p.Charm += quantity; break;
                default: throw new ServerError(4, "ID_GUI_SHOP_ITEM_UNAVAILABLE");
            }
        }

        int ConsumableId(int shopId)
        {
            foreach (var c in state.Catalogue.Consumables.Values) if ((int)c["shop_id"] == shopId) return (int)c["Id"];
            throw new ServerError(4, "ID_GUI_SHOP_ITEM_UNAVAILABLE");
        }

        void AddConsumable(Player p, int id, int quantity)
        {
            int n;
            p.Consumables.TryGetValue(id, out n);
            p.Consumables[id] = n + quantity;
            changedItems.Add(id);
        }

        /// <summary>GET_EVENT_DAILY_WHEEL: a random bonus on each wheel the player's login days reach, kept for the spin.</summary>
        D DailyWheel(Player p)
        {
            if (Gifts(p, WheelEvent) == 0) throw new ServerError(5, "ID_GUI_ALREADY_RECEIVE");
            p.WheelResult = new Dictionary<int, int>();
            var list = new List<object>();
            foreach (var wheel in Event(WheelEvent)["details"])
            {
                if ((int)wheel["login_days"] > p.LoginDays) continue;
                var bonuses = (JArray)wheel["items"];
                int wheelId = (int)wheel["event_detail_id"], bonusId = (int)bonuses[random.Next(bonuses.Count)]["id"];
                p.WheelResult[wheelId] = bonusId;
                list.Add(new D { { "eventDetailId", wheelId }, { "id", bonusId } });
            }
            return new D { { "login_days", p.LoginDays }, { "details", list } };
        }

        /// <summary>EVENT_DAILY_WHEEL_SPIN: credits what DailyWheelView shows: the wheels' gold added, wheel 3 multiplying, times the VIP bonus %.</summary>
        D SpinWheel(Player p)
        {
            if (p.WheelResult == null || Gifts(p, WheelEvent) == 0) throw new ServerError(5, "ID_GUI_ALREADY_RECEIVE");
            var config = Event(WheelEvent);
            long total = 0;
            foreach (var result in p.WheelResult)
            {
                long value = (long)Find(Find(config["details"], "event_detail_id", result.Key)["items"], "id", result.Value)["value"];
                total = result.Key == 3 ? total * value : total + value;
            }
            var gold = (long)(total * (int)Find(config["vip_bonus"], "vipRequire", p.Vip)["vipBonus"] / 100f);
            p.Gold += gold;
            p.WheelDay = DateTime.UtcNow.Date;
            p.WheelResult = null;
            return new D { { "gold", gold } };
        }

        /// <summary>BUY_SHOP_ITEM: a consumable of cash_shop for its gold price.</summary>
        D Buy(Player p, int id, int quantity)
        {
            var item = Find(Config("cash_shop")["items"], "Id", id);
            if (quantity < 1 || (bool)item["IsHidden"]) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
            if ((int)item["ItemType"] != 2) throw new ServerError(4, "ID_GUI_SHOP_ITEM_UNAVAILABLE");
            long cost = (long)item["Price"] * quantity;
            if (p.Gold < cost) throw new ServerError(6, "ID_GUI_NOT_ENOUGH_GOLD");
            p.Gold -= cost;
            Credit(p, 2, (int)item["ShopId"], (int)item["Quantity"] * quantity);
            return new D();
        }

        /// <summary>USE_CONSUMABLE_ITEM: a card-puzzle piece opens its exchange (CARD_PUZZLE_SHOW); other items are not used from here.</summary>
        D Use(ClientSession s, Player p, int id)
        {
            JObject item;
            if (!state.Catalogue.Consumables.TryGetValue(id, out item)) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
            foreach (var puzzle in Config("card_puzzle_config")["items"])
            {
                if ((int)puzzle["shop_id"] != (int)item["shop_id"]) continue;
                s.Push("CARD_PUZZLE_SHOW", PuzzleShow(p, (int)item["shop_id"]));
                return new D();
            }
            throw new ServerError(4, "ID_GUI_ITEM_NOT_USED_HERE");
        }

        JToken Puzzle(int shopId) { return Find(Config("card_puzzle_config")["items"], "shop_id", shopId); }

        int Pieces(Player p, int shopId)
        {
            int n;
            p.Consumables.TryGetValue(ConsumableId(shopId), out n);
            return n;
        }

        D PuzzleShow(Player p, int shopId)
        {
            var ids = new List<object>();
            foreach (var card in Puzzle(shopId)["items"]) ids.Add((int)card["id"]);
            return new D { { "shop_id", shopId }, { "quantity", Pieces(p, shopId) }, { "items", ids } };
        }

        /// <summary>CARD_PUZZLE_USE: the card's pieces are taken; 190 when there are not enough.</summary>
        D PuzzleUse(Player p, int shopId, int cardId)
        {
            var card = Find(Puzzle(shopId)["items"], "id", cardId);
            int require = (int)card["puzzle_require"];
            if (Pieces(p, shopId) < require) throw new ServerError(190, "ID_GUI_CARD_PUZZLE_NOT_ENOUGH");
            AddConsumable(p, ConsumableId(shopId), -require);
            return new D { { "card_type", (int)card["card_type"] }, { "value", (int)card["value"] } };
        }

        /// <summary>GET_ALL_NOTIFY_DATA: the Event badge counts the gifts to receive, the CardPuzzle badge the cards the pieces pay for.</summary>
        D Notify(Player p)
        {
            int gifts = 0, cards = 0;
            foreach (var e in state.Catalogue.Events) gifts += Gifts(p, e.Key);
            foreach (var puzzle in Config("card_puzzle_config")["items"])
                foreach (var card in puzzle["items"]) if (Pieces(p, (int)puzzle["shop_id"]) >= (int)card["puzzle_require"]) cards++;
            return new D { { "items", new List<object> { new D { { "type", EventNotify }, { "quantity", gifts } }, new D { { "type", CardPuzzleNotify }, { "quantity", cards } } } } };
        }

        /// <summary>What the server does by itself: a BROADCAST_MSG (a localisation key and its parameters) to every player online.</summary>
        public static void Broadcast(GameState state, string desc, string[] param)
        {
            var message = new D { { "desc", desc }, { "param", new List<object>(param) } };
            lock (state.Sync)
                foreach (var name in state.Accounts.Keys)
                {
                    var s = state.Session(name);
                    if (s != null) s.Push("BROADCAST_MSG", message);
                }
        }
    }
}
