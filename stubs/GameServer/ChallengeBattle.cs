// Stand-in for the game's challenge server: the challenge battle. A started challenge (or tournament run) plays at tables of a battle zone
// of its own, so fish are spawned, shots charged and catches paid by the battle zone's rules, in battle gold: each entry starts with
// ServerSettings.ChallengeGold and quick buys add to it. What the catches pay counts as battle points; the players rank by them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class ChallengeSeat : BattleSeat
    {
        public Challenge Challenge;
        public long BattleGold;
        public override long Gold { get { return BattleGold; } set { BattleGold = value; } }
    }

    public partial class ChallengeZone
    {
        readonly ServerSettings settings;
        /// <summary>The socket server's lock, taken before state.Sync, as the requests and the fish timers take it.</summary>
        readonly object sync;
        /// <summary>Tournament type → its quick buys (tournament_config.json).</summary>
        readonly Dictionary<int, JToken> tournamentBuys = new Dictionary<int, JToken>();
        readonly List<Challenge> tournaments = new List<Challenge>();
        /// <summary>The players in a challenge battle.</summary>
        readonly Dictionary<Account, ChallengeSeat> seats = new Dictionary<Account, ChallengeSeat>();

        Challenge Tournament(Dictionary<string, object> data)
        {
            int id = Convert.ToInt32(data["id"]), type = Convert.ToInt32(data["type"]);
            var tournament = tournaments.LastOrDefault(t => t.Id == id && t.Type == type);
            if (tournament == null) throw new ServerError(33, "ID_GUI_CHALLENGE_NOT_STARTED");
            return tournament;
        }

        ChallengeSeat Seat(Account account)
        {
            ChallengeSeat seat;
            if (!seats.TryGetValue(account, out seat)) throw new ServerError(2, "ID_GUI_BATTLE_NOT_IN_ROOM");
            return seat;
        }

        static int Count(Dictionary<Account, int> counts, Account account)
        {
            int n;
            return counts.TryGetValue(account, out n) ? n : 0;
        }

        /// <summary>The players by battle points, the first registered first among equals.</summary>
        static List<KeyValuePair<Account, long>> Ranking(Challenge c)
        {
            return c.Points.OrderByDescending(e => e.Value).ToList();
        }

        /// <summary>What CHALLENGE_BATTLE_INFO tells a player: their rank and how many players there are.</summary>
        static Dictionary<string, object> Standing(Challenge c, Account account)
        {
            return new Dictionary<string, object> { { "rank", Ranking(c).FindIndex(e => e.Key == account) + 1 }, { "total_player", c.Points.Count } };
        }

        /// <summary>The battle starts: its tables, and a timer that ends it after ServerSettings.ChallengeSeconds (0: the challenge's BattleDuration).</summary>
        void Start(Challenge c)
        {
            int seconds = settings.ChallengeSeconds > 0 ? settings.ChallengeSeconds : (int)c.Data["BattleDuration"];
            c.State = Challenge.Started;
            c.Rooms = new BattleZone(state, settings, sync);
            c.Ends = GameState.NowMs() + seconds * 1000L;
            if (c.EndTimer != null) c.EndTimer.Dispose();
            c.EndTimer = new Timer(_ => Change(c, "end"), null, seconds * 1000L, Timeout.Infinite);
        }

        /// <summary>The battle ends: CHALLENGE_BATTLE_END (rank, battle points) to each player in it, who then leaves the table.</summary>
        void End(Challenge c)
        {
            c.State = Challenge.Closed;
            if (c.EndTimer != null) c.EndTimer.Dispose();
            foreach (var seat in seats.Values.Where(x => x.Challenge == c).ToList())
            {
                var end = Standing(c, seat.Account);
                end["battle_point"] = c.Points[seat.Account];
                seat.Session.Push("CHALLENGE_BATTLE_END", end);
                Stand(seat);
            }
        }

        /// <summary>CHALLENGE_ENTER, TOURNAMENT_ENTER: a started challenge the player registered for (a tournament takes anyone), at most MaxJoinTime
        /// times (0: no limit). LOGIN_BATTLE with the battle points and quick buys so far, then CHALLENGE_ROOM_INFO: the others at the table,
        /// the battle id, rank, players and seconds left.</summary>
        Dictionary<string, object> Enter(ClientSession s, Challenge c)
        {
            var account = (Account)s.State;
            int joins = Count(c.Joins, account), max = (int)c.Data["MaxJoinTime"];
            if (c.State != Challenge.Started) throw new ServerError(33, "ID_GUI_CHALLENGE_NOT_STARTED");
            if (c.Type == 0 && !c.Points.ContainsKey(account)) throw new ServerError(34, "ID_GUI_CHALLENGE_NOT_REGISTER");
            if (max > 0 && joins >= max) throw new ServerError(35, "ID_GUI_CHALLENGE_OUT_OF_JOIN_TIME");
            if (seats.ContainsKey(account)) throw new ServerError(3, "ID_GUI_BATTLE_ALREADY_IN_ROOM");
            c.Joins[account] = joins + 1;
            if (!c.Points.ContainsKey(account)) c.Points[account] = 0;
            var seat = seats[account] = new ChallengeSeat { Account = account, Session = s, Challenge = c, BattleGold = settings.ChallengeGold };
            var table = c.Rooms.Sit(seat);
            var me = c.Rooms.Desk(seat);
            me["battle_point"] = c.Points[account];
            me["num_buy"] = Count(c.Bought, account);
            me["quantity"] = c.Rooms.GunSkillItems(seat);
            s.Push("LOGIN_BATTLE", me);
            var info = Standing(c, account);
            info["UserInfoInDesk"] = table.Seats.Where(x => x != null && x != seat).Select(x => (object)c.Rooms.Desk(x)).ToList();
            info["battle_id"] = (int)c.Data["BattleID"];
            info["timeLeft"] = Math.Max(0, (c.Ends - GameState.NowMs()) / 1000);
            s.Push("CHALLENGE_ROOM_INFO", info);
            return null;
        }

        /// <summary>CHALLENGE_USER_CATCH_FISH, CHALLENGE_USER_CATCH_SPECIAL_FISH, CHALLENGE_USE_SKILL_CATCH_FISH: the battle zone's catch. What it pays
        /// adds to the battle points (CHALLENGE_UPDATE_RESOURCE), and every player in the battle gets their new standing (CHALLENGE_BATTLE_INFO).</summary>
        Dictionary<string, object> Catch(ChallengeSeat seat, Func<BattleZone, BattleSeat, Dictionary<string, object>> catching)
        {
            var c = seat.Challenge;
            long gold = seat.BattleGold;
            var answer = catching(c.Rooms, seat);
            if (seat.BattleGold == gold) return answer;
            c.Points[seat.Account] += seat.BattleGold - gold;
            seat.Session.Push("CHALLENGE_UPDATE_RESOURCE", new Dictionary<string, object> { { "battle_point", c.Points[seat.Account] } });
            foreach (var other in seats.Values.Where(x => x.Challenge == c))
                other.Session.Push("CHALLENGE_BATTLE_INFO", Standing(c, other.Account));
            return answer;
        }

        /// <summary>CHALLENGE_QUICK_BUY: the next of the challenge's quick buys (BuyMoreListData; a tournament's by its type), refused past the last
        /// one or below its RequireVIP. Its Cost is paid in gold or gems (CostCurrency 1, 2; the lobby hears of it once the player leaves the table)
        /// and GoldBattleReceive is added to the battle gold: battle_gold and num_buy.</summary>
        Dictionary<string, object> QuickBuy(ChallengeSeat seat)
        {
            var c = seat.Challenge;
            var p = seat.Account.Player;
            var buys = c.Type > 0 ? tournamentBuys[c.Type] : c.Data["BuyMoreListData"];
            int bought = Count(c.Bought, seat.Account);
            if (bought >= buys.Count()) throw new ServerError(36, "ID_GUI_OUT_OF_QUICK_BUY_NUMBER");
            var buy = buys[bought];
            if (p.Vip < (int)buy["RequireVIP"]) throw new ServerError(37, "ID_GUI_NOT_ENOUGH_VIP");
            LobbyService.Pay(p, (long)buy["Cost"], (int)buy["CostCurrency"] == 2);
            c.Bought[seat.Account] = bought + 1;
            seat.BattleGold += (long)buy["GoldBattleReceive"];
            return new Dictionary<string, object> { { "battle_gold", seat.BattleGold }, { "num_buy", bought + 1 } };
        }

        /// <summary>The player leaves the table: USER_LEFT to them too (their client leaves the battle on it), then as the battle zone leaves.</summary>
        void Stand(ChallengeSeat seat)
        {
            seats.Remove(seat.Account);
            seat.Session.Push("USER_LEFT", new Dictionary<string, object> { { "StationID", seat.Station } });
            seat.Challenge.Rooms.Leave(seat);
        }
    }
}
