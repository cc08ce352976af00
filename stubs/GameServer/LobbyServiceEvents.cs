// Stand-in for the game's servers: the lobby's events (weekly milestones, daily wheel), inventory use, card puzzle,
// notify badges and broadcasts, computed from the player's state and the game's config JSON.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using D = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
    public partial class LobbyService
    {
        /// <summary>EnumEventType: the daily wheel, the weekly milestones.</summary>
        const int WheelEvent = 1, WeeklyEvent = 31;
        /// <summary>EnumNotifyType: the badges of the Event and CardPuzzle buttons.</summary>
        const int EventNotify = 5, CardPuzzleNotify = 17;
        readonly Random random = new Random();
        /// <summary>The card puzzles (by shop id) whose event the server has ended.</summary>
        readonly HashSet<int> endedPuzzles = new HashSet<int>();

        JToken Event(int type)
        {
            foreach (var e in state.Catalogue.Events)
                if (e.Key == type) return Config("event_" + e.Key + "_" + e.Value);
            throw new ServerError(2, "event.is.not.happening");
        }

        JToken Find(JToken list, string key, int value)
        {
            foreach (var item in list) if ((int)item[key] == value) return item;
            throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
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

        D ReceiveReward(Account a, int type, int detailId)
        {
            var p = a.Player;
            var milestone = Find(Event(type)["details"], "event_detail_id", detailId);
            if (Status(p, milestone) != 1) throw new ServerError(3, Status(p, milestone) == 2 ? "ID_GUI_ALREADY_RECEIVE" : "ID_GUI_EVENT_NOT_REACHED");
            p.EventReceived.Add(detailId);
            Grant(a, SuiteItems((int)milestone["suite_common_id"]));
            return new D();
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
        D SpinWheel(Account a)
        {
            var p = a.Player;
            if (p.WheelResult == null || Gifts(p, WheelEvent) == 0) throw new ServerError(5, "ID_GUI_ALREADY_RECEIVE");
            var config = Event(WheelEvent);
            long total = 0;
            foreach (var result in p.WheelResult)
            {
                long value = (long)Find(Find(config["details"], "event_detail_id", result.Key)["items"], "id", result.Value)["value"];
                total = result.Key == 3 ? total * value : total + value;
            }
            var gold = (long)(total * (int)Find(config["vip_bonus"], "vipRequire", p.Vip)["vipBonus"] / 100f);
            p.WheelDay = DateTime.UtcNow.Date;
            p.WheelResult = null;
            Grant(a, new List<object> { Item(5, 0, gold) });
            return new D { { "gold", gold } };
        }

        /// <summary>USE_CONSUMABLE_ITEM: a card-puzzle piece opens its exchange (CARD_PUZZLE_SHOW); other items are not used from here.</summary>
        D Use(Account a, int id)
        {
            JObject item;
            if (!state.Catalogue.Consumables.TryGetValue(id, out item)) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
            foreach (var puzzle in Config("card_puzzle_config"))
            {
                if ((int)puzzle["shop_id"] != (int)item["shop_id"]) continue;
                D show;
                try { show = PuzzleShow(a.Player, (int)item["shop_id"]); }
                catch (ServerError e) { show = new D { { "ec", e.Code }, { "es", e.Message } }; }
                Push(a, "CARD_PUZZLE_SHOW", show);
                return new D();
            }
            throw new ServerError(4, "ID_GUI_ITEM_NOT_USED_HERE");
        }

        /// <summary>A running card puzzle's config; 191 once its event has ended.</summary>
        JToken Puzzle(int shopId)
        {
            if (endedPuzzles.Contains(shopId)) throw new ServerError(191, "ID_GUI_CARD_PUZZLE_OUTOFDATE");
            return Find(Config("card_puzzle_config"), "shop_id", shopId);
        }

        /// <summary>What the server does by itself: ends a card puzzle's event.</summary>
        public void EndPuzzle(int shopId)
        {
            lock (state.Sync) endedPuzzles.Add(shopId);
        }

        /// <summary>What the server does by itself: ends an event of the catalogue (by its type); none left, the lobby hears that none is happening.</summary>
        public void EndEvent(int type)
        {
            lock (state.Sync) state.Catalogue.Events.RemoveAll(e => e.Key == type);
        }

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

        /// <summary>CARD_PUZZLE_USE: the card's pieces are taken; 190 when there are not enough, 191 when the event has ended.</summary>
        D PuzzleUse(Account a, int shopId, int cardId)
        {
            var card = Find(Puzzle(shopId)["items"], "id", cardId);
            int require = (int)card["puzzle_require"];
            if (Pieces(a.Player, shopId) < require) throw new ServerError(190, "ID_GUI_CARD_PUZZLE_NOT_ENOUGH");
            Take(a, ConsumableId(shopId), require);
            return new D { { "card_type", (int)card["card_type"] }, { "value", (int)card["value"] } };
        }

        /// <summary>GET_ALL_NOTIFY_DATA: the Event badge counts the gifts to receive, the CardPuzzle badge the cards the pieces pay for while the puzzle runs.</summary>
        D Notify(Player p)
        {
            int gifts = 0, cards = 0;
            foreach (var e in state.Catalogue.Events) gifts += Gifts(p, e.Key);
            foreach (var puzzle in Config("card_puzzle_config"))
                foreach (var card in puzzle["items"]) if (!endedPuzzles.Contains((int)puzzle["shop_id"]) && Pieces(p, (int)puzzle["shop_id"]) >= (int)card["puzzle_require"]) cards++;
            return new D { { "items", new List<object> { new D { { "type", EventNotify }, { "quantity", gifts } }, new D { { "type", CardPuzzleNotify }, { "quantity", cards } } } } };
        }

        /// <summary>What the server does by itself: a BROADCAST_MSG (a localisation key and its parameters) to every player online.</summary>
        public void Broadcast(string desc, string[] param)
        {
            var message = new D { { "desc", desc }, { "param", new List<object>(param) } };
            lock (state.Sync)
                foreach (var a in state.Accounts.Values) Push(a, "BROADCAST_MSG", message);
        }
    }
}
