// Stand-in for the game's battle server: what players do at a table beside shooting: preset chat, gifts between seats, wing and gun changes,
// and rented guns and wings running out.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class BattleZone
    {
        /// <summary>The answer to the player, and the same push to the others at the table.</summary>
        static Dictionary<string, object> ToTable(BattleSeat seat, string cmd, Dictionary<string, object> answer)
        {
            seat.Table.Push(cmd, answer, seat);
            return answer;
        }

        /// <summary>USER_CHAT: a preset message of chat_config.json, shown at the player's seat.</summary>
        Dictionary<string, object> Chat(BattleSeat seat, Dictionary<string, object> data)
        {
            int id = Int(data, "id");
            if (!state.Catalogue.Read("chat_config")["items"].Any(c => (int)c["Id"] == id)) throw new ServerError(70, "ID_SERVICE_GET_INFO_ERROR");
            return ToTable(seat, "USER_CHAT", new Dictionary<string, object> { { "id", id }, { "UserID", seat.Account.Player.PlayerId }, { "StationID", seat.Station } });
        }

        /// <summary>CHANGE_WING: a wing the player owns, shown at their seat.</summary>
        Dictionary<string, object> ChangeWing(BattleSeat seat, Dictionary<string, object> data)
        {
            var answer = state.Lobby.Request(seat.Account, "CHANGE_WING", data);
            answer["UserID"] = seat.Account.Player.PlayerId;
            return ToTable(seat, "CHANGE_WING", answer);
        }

        /// <summary>CHANGE_GUN_INGAME: a gun the player owns for the next shots; the gun skill's energy starts again.</summary>
        Dictionary<string, object> ChangeGun(BattleSeat seat, Dictionary<string, object> data)
        {
            seat.GunId = (int)state.Lobby.Request(seat.Account, "CHANGE_GUN", new Dictionary<string, object> { { "id", Int(data, "GunID") } })["id"];
            return new Dictionary<string, object> { { "GunID", seat.GunId }, { "energy", 0 } };
        }

        /// <summary>USER_SEND_GIFT (game zone, to the fishing rooms' zone): one consumable goes to a player at the giver's table; the table sees it fly (SEND_GIFT_EFFECT).</summary>
        internal Dictionary<string, object> Gift(Account giver, Dictionary<string, object> data)
        {
            var seat = Seat(giver.UserName);
            var taker = seat == null ? null : seat.Table.Seats.FirstOrDefault(x => x != null && x != seat && x.Account.Player.PlayerId == Int(data, "UserID"));
            if (taker == null) throw new ServerError(73, "ID_GUI_BATTLE_NOT_IN_ROOM");
            long shopId = state.Lobby.Give(giver, taker.Account, Int(data, "ItemID"));
            seat.Table.Push("SEND_GIFT_EFFECT", new Dictionary<string, object> { { "shop_id", shopId }, { "from", seat.Station }, { "to", taker.Station } });
            return new Dictionary<string, object> { { "ItemID", Int(data, "ItemID") } };
        }

        /// <summary>Rented guns and wings of the players at the table that ran out: the default gun or no wing again, and ITEM_EXP_VALUE_NOTIFY
        /// (can_buy when it has a price the player's VIP level allows).</summary>
        void Expire(BattleTable table)
        {
            long now = GameState.NowMs();
            foreach (var seat in table.Seats.Where(x => x != null))
            {
                var p = seat.Account.Player;
                foreach (int type in new[] { 1, 2 })
                    foreach (var gone in LobbyService.Owned(p, type).Where(x => x.Value != 0 && x.Value <= now).ToList())
                    {
                        LobbyService.Owned(p, type).Remove(gone.Key);
                        if (type == 1 && p.ActiveGun == gone.Key) p.ActiveGun = seat.GunId = state.Catalogue.DefaultGun;
                        if (type == 2 && p.ActiveWing == gone.Key) p.ActiveWing = 0;
                        var item = state.Lobby.Equipment(type, gone.Key);
                        bool canBuy = (long)item["Cost"] > 0 && (type == 2 || p.Vip >= (int)item["RequireVip"]);
                        seat.Session.Push("ITEM_EXP_VALUE_NOTIFY", new Dictionary<string, object> { { "id", gone.Key }, { "type", type }, { "can_buy", canBuy ? 1 : 0 } });
                    }
            }
        }
    }
}
