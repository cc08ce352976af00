// Stand-in for the game's servers: guns and wings bought, rented and equipped (gun_config.json), another player's info and gifts to a player at one's table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class LobbyService
    {
        /// <summary>USER_SEND_GIFT, answered by the battle zone, which knows who sits at which table.</summary>
        public Func<Account, Dictionary<string, object>, Dictionary<string, object>> Gift;

        void SkinRequests()
        {
            requests["GET_OTHER_USER_INFO"] = (a, d) =>
            {
                var other = Players().FirstOrDefault(x => x.Player.PlayerId == Int(d, "UserID"));
                if (other == null) throw new ServerError(75, "ID_GUI_LOGIN_USER_NOT_FOUND");
                return Cell(other);
            };
            requests["USER_SEND_GIFT"] = (a, d) => Gift(a, d);
            requests["BUY_GUN"] = (a, d) => Buy(a, 1, Int(d, "id"));
            requests["BUY_WING"] = (a, d) => Buy(a, 2, Int(d, "id"));
            requests["CHANGE_GUN"] = (a, d) => Equip(a.Player, 1, Int(d, "id"));
            requests["CHANGE_WING"] = (a, d) => Equip(a.Player, 2, Int(d, "id"));
        }

        /// <summary>What PlayerBaseInfo reads of the guns or wings owned: id → seconds left, 0 for good; those run out left out.</summary>
        public static Dictionary<string, object> ExpValues(Dictionary<int, long> owned)
        {
            long now = GameState.NowMs();
            return owned.Where(x => x.Value == 0 || x.Value > now).ToDictionary(x => x.Key.ToString(), x => (object)(x.Value == 0 ? 0 : (x.Value - now + 999) / 1000));
        }

        public static Dictionary<int, long> Owned(Player p, int type)
        {
            return type == 1 ? p.Guns : p.Wings;
        }

        public static bool Owns(Player p, int type, int id)
        {
            return ExpValues(Owned(p, type)).ContainsKey(id.ToString());
        }

        /// <summary>The gun (type 1) or wing (type 2) of gun_config.json, or null.</summary>
        public Newtonsoft.Json.Linq.JToken Equipment(int type, int id)
        {
            return state.Catalogue.Read("gun_config")[type == 1 ? "Guns" : "Wings"].FirstOrDefault(x => (int)x["ID"] == id);
        }

        /// <summary>CHANGE_GUN / CHANGE_WING: the one the player takes into battle, if owned.</summary>
        Dictionary<string, object> Equip(Player p, int type, int id)
        {
            if (!Owns(p, type, id)) throw new ServerError(71, type == 1 ? "ID_GUI_LOCK" : "ID_GUI_NO_WING");
            if (type == 1) p.ActiveGun = id;
            else p.ActiveWing = id;
            return new Dictionary<string, object> { { "id", id } };
        }

        /// <summary>BUY_GUN / BUY_WING: owned for good, for its cost; a gun needs its VIP level.</summary>
        Dictionary<string, object> Buy(Account a, int type, int id)
        {
            var item = Equipment(type, id);
            var p = a.Player;
            if (item == null) throw new ServerError(60, "ID_GUI_SHOP_ITEM_NOT_FOUND");
            long until;
            if (Owned(p, type).TryGetValue(id, out until) && until == 0) throw new ServerError(76, "ID_GUI_ALREADY_RECEIVE");
            if (type == 1 && p.Vip < (int)item["RequireVip"]) throw new ServerError(77, "ID_GUI_NOT_ENOUGH_VIP");
            Pay(p, (long)item["Cost"], (int)item["Currency"] == 2);
            Owned(p, type)[id] = 0;
            state.ChangeResources(a.UserName, 0, 0);
            Push(a, "UPDATE_ITEM_EXP_VALUE", new Dictionary<string, object> { { "id", id }, { "type", type }, { "exp_value", 0 } });
            return new Dictionary<string, object> { { "id", id } };
        }

        /// <summary>Takes the cost in gems or gold, refused when there is not enough.</summary>
        internal static void Pay(Player p, long cost, bool gems)
        {
            if ((gems ? p.Gem : p.Gold) < cost) throw new ServerError(61, gems ? "ID_GUI_NOT_ENOUGH_GEM" : "ID_GUI_NOT_ENOUGH_GOLD");
            if (gems) p.Gem -= cost;
            else p.Gold -= cost;
        }

        /// <summary>Lends a gun (type 1) or wing (type 2) for some seconds, as an event's reward would; UPDATE_ITEM_EXP_VALUE tells the player.</summary>
        public void Rent(string userName, int type, int id, int seconds)
        {
            lock (state.Sync)
            {
                Account a;
                if (!state.Accounts.TryGetValue(userName, out a) || a.Player == null || Equipment(type, id) == null) throw new ArgumentException("no player " + userName + " or no such item");
                Owned(a.Player, type)[id] = GameState.NowMs() + seconds * 1000L;
                Push(a, "UPDATE_ITEM_EXP_VALUE", new Dictionary<string, object> { { "id", id }, { "type", type }, { "exp_value", seconds } });
            }
        }

        /// <summary>One consumable of the giver's goes to the taker; both hear of their inventory. Answers the item's shop id.</summary>
        public long Give(Account giver, Account taker, int id)
        {
            int owned;
            if (!giver.Player.Consumables.TryGetValue(id, out owned) || owned < 1) throw new ServerError(74, "ID_GUI_FRIEND_NOT_ALLOWED");
            Take(giver, id, 1);
            long shopId = (long)state.Catalogue.Consumables[id]["shop_id"];
            Grant(taker, new List<object> { Item(2, shopId, 1) });
            return shopId;
        }
    }
}
