// Stand-in for the game's challenge server (zone "BCChallenge", named by the web GET_CHALLENGE_GAME_INFO): the challenges of
// challenge_config.json with their state, registered players and battle points; and the lobby notices (challenge, tournament, PK)
// that the server pushes to the players of the game zone when an event starts. The challenge battle is in ChallengeBattle.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Challenge
    {
        public const int Open = 0, Started = 1, Closed = 2;
        public int Id;
        public JObject Data;
        public int State = Open;
        /// <summary>The registered players and their battle points, in order of registration.</summary>
        public readonly Dictionary<Account, long> Points = new Dictionary<Account, long>();
        /// <summary>0 for a challenge; for a tournament run of it, its type (the Pos of tournament_config.json).</summary>
        public int Type;
        /// <summary>By player: how often entered, how many quick buys bought.</summary>
        public readonly Dictionary<Account, int> Joins = new Dictionary<Account, int>(), Bought = new Dictionary<Account, int>();
        /// <summary>Once started: the tables of its battle, and when (server ms) it ends.</summary>
        public BattleZone Rooms;
        public long Ends;
        public System.Threading.Timer EndTimer;
    }

    public partial class ChallengeZone : ISessionZone
    {
        public const string Zone = "BCChallenge";
        readonly GameState state;
        public readonly SortedDictionary<int, Challenge> Challenges = new SortedDictionary<int, Challenge>();
        /// <summary>The players connected to this zone: they see the list change.</summary>
        readonly Dictionary<Account, ClientSession> lobby = new Dictionary<Account, ClientSession>();

        public ChallengeZone(GameState state, ServerSettings settings, object sync)
        {
            this.state = state;
            this.settings = settings;
            this.sync = sync;
            var config = state.Catalogue.Read("challenge_config");
            if (config != null)
                foreach (JObject item in config["items"])
                    Challenges[(int)item["Id"]] = new Challenge { Id = (int)item["Id"], Data = item };
            config = state.Catalogue.Read("tournament_config");
            if (config != null)
                foreach (JObject item in config["items"])
                    tournamentBuys[(int)item["Pos"]] = item["BuyMoreListData"];
        }

        /// <summary>Web GET_CHALLENGE_GAME_INFO (uid: the account): serverData, where this zone is.</summary>
        public object GameInfo(JObject data, string host, int port)
        {
            CheckPlayer(data);
            return new Dictionary<string, object> { { "serverData", new Dictionary<string, object> { { "ip", host }, { "port", port }, { "zone", Zone } } } };
        }

        void CheckPlayer(JObject data)
        {
            if (!state.Accounts.Values.Any(a => a.Uid == (int?)data["uid"] && a.Player != null)) throw new ServerError(3, "ID_GUI_LOGIN_USER_NOT_FOUND");
        }

        /// <summary>Web GET_TOURNAMENT_INFO (uid: the account): items, each class of tournament_config.json (type) with the state and players of its last run (Open before any).</summary>
        public object TournamentInfo(JObject data)
        {
            CheckPlayer(data);
            var items = tournamentBuys.Keys.Select(type =>
            {
                var run = tournaments.LastOrDefault(t => t.Type == type);
                return (object)new Dictionary<string, object> { { "type", type }, { "state", run == null ? Challenge.Open : run.State }, { "total_player", run == null ? 0 : run.Points.Count } };
            }).ToList();
            return new Dictionary<string, object> { { "items", items } };
        }

        public Dictionary<string, object> Login(ClientSession s, string user, string pass, Dictionary<string, object> loginParams)
        {
            s.State = state.ZoneLogin(user, pass);
            return new Dictionary<string, object>();
        }

        /// <summary>GET_USER_INFO: the player's secret keys, as BCExternalService.ChangeSecretKeys reads them.</summary>
        public void LoggedIn(ClientSession s)
        {
            var p = ((Account)s.State).Player;
            lock (state.Sync) lobby[(Account)s.State] = s;
            s.Push("GET_USER_INFO", new Dictionary<string, object> { { "key1", p.Key1 }, { "key2", p.Key2 }, { "key3", p.Key3 } });
        }

        public void Left(ClientSession s)
        {
            ChallengeSeat seat;
            lock (state.Sync)
            {
                lobby.Remove((Account)s.State);
                if (seats.TryGetValue((Account)s.State, out seat) && seat.Session == s) Stand(seat);
            }
        }

        public Dictionary<string, object> Request(ClientSession s, string cmd, Dictionary<string, object> data)
        {
            var account = (Account)s.State;
            lock (state.Sync)
            {
                switch (cmd)
                {
                    case "GET_LIST_CHALLENGE": return List(account);
                    case "CHALLENGE_REGISTER": return Register(account, Find(data));
                    case "CHALLENGE_GET_LEADERBOARD": return Leaderboard(Find(data));
                    case "CHALLENGE_ENTER": return Enter(s, Find(data));
                    case "TOURNAMENT_ENTER": return Enter(s, Tournament(data));
                    case "CHALLENGE_USER_FIRE": return Seat(account).Challenge.Rooms.Fire(Seat(account), data);
                    case "CHALLENGE_USER_CATCH_FISH": return Catch(Seat(account), (rooms, seat) => rooms.Catch(seat, data));
                    case "CHALLENGE_USER_CATCH_SPECIAL_FISH": return Catch(Seat(account), (rooms, seat) => rooms.CatchSpecial(seat, data));
                    case "CHALLENGE_USE_SKILL_CATCH_FISH": return Catch(Seat(account), (rooms, seat) => rooms.SkillCatch(seat, data));
                    case "CHALLENGE_USER_FIRE_SKILL": return Seat(account).Challenge.Rooms.FireSkill(Seat(account), data);
                    case "CHALLENGE_QUICK_BUY": return QuickBuy(Seat(account));
                    case "CHALLENGE_USER_QUIT_BATTLE":
                        if (seats.ContainsKey(account)) Stand(seats[account]);
                        return new Dictionary<string, object>();
                }
            }
            throw new ServerError(1, "ID_GUI_UNKNOWN_COMMAND");
        }

        Challenge Find(Dictionary<string, object> data)
        {
            object id;
            Challenge c;
            if (data.TryGetValue("id", out id) && id != null && Challenges.TryGetValue(Convert.ToInt32(id), out c)) return c;
            throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
        }

        /// <summary>items: each challenge's id, state, whether the player is registered and how many are.</summary>
        Dictionary<string, object> List(Account account)
        {
            var items = Challenges.Values.Select(c => (object)new Dictionary<string, object>
            {
                { "id", c.Id }, { "state", c.State }, { "is_register", c.Points.ContainsKey(account) ? 1 : 0 }, { "total_player", c.Points.Count },
            }).ToList();
            return new Dictionary<string, object> { { "items", items } };
        }

        /// <summary>Refused once the challenge is closed or the player is registered; the fee (RegisterFee in gold, or in gems for RegisterFeeType 2) must be paid.</summary>
        Dictionary<string, object> Register(Account account, Challenge c)
        {
            if (c.State == Challenge.Closed) throw new ServerError(30, "ID_GUI_CHALLENGE_CLOSED");
            if (c.Points.ContainsKey(account)) throw new ServerError(31, "ID_GUI_CHALLENGE_ALREADY_REGISTER");
            long fee = (long)c.Data["RegisterFee"];
            bool gems = (int)c.Data["RegisterFeeType"] == 2;
            if ((gems ? account.Player.Gem : account.Player.Gold) < fee) throw new ServerError(32, "ID_GUI_CHALLENGE_NOT_ENOUGH_FEE");
            state.ChangeResources(account.UserName, gems ? 0 : -fee, gems ? -fee : 0);
            c.Points[account] = 0;
            return new Dictionary<string, object> { { "id", c.Id }, { "is_register", 1 }, { "total_player", c.Points.Count } };
        }

        /// <summary>items: the registered players by battle points (the first registered first among equals), with rank and playerBase.</summary>
        Dictionary<string, object> Leaderboard(Challenge c)
        {
            var items = Ranking(c).Select((e, i) => (object)new Dictionary<string, object>
            {
                { "rank", i + 1 }, { "battle_point", e.Value },
                { "playerBase", new Dictionary<string, object> { { "PlayerId", e.Key.Player.PlayerId }, { "Nick", e.Key.Player.Nick }, { "vip_level", e.Key.Player.Vip }, { "Avatar", e.Key.Player.Avatar }, { "AvatarBorder", e.Key.Player.AvatarBorder } } },
            }).ToList();
            return new Dictionary<string, object> { { "id", c.Id }, { "items", items } };
        }

        /// <summary>The server starts (start) or closes (end) a challenge: its battle starts or ends, the players in this zone and not in a battle get
        /// the new list, and on start every player in the lobby gets CHALLENGE_NOTIFY_START with whether they are registered.</summary>
        public void SetState(int id, string change)
        {
            Challenge c;
            if (!Challenges.TryGetValue(id, out c) || (change != "start" && change != "end")) throw new ArgumentException("server challenge ID start|end");
            Change(c, change);
        }

        void Change(Challenge c, string change)
        {
            lock (sync)
            lock (state.Sync)
            {
                var playing = seats.Keys.ToList();
                if (change == "start") Start(c); else End(c);
                if (c.Type > 0) return;
                foreach (var player in lobby)
                    if (!playing.Contains(player.Key)) player.Value.Push("GET_LIST_CHALLENGE", new Dictionary<string, object>(List(player.Key)) { { "ec", 0 } });
                if (c.State == Challenge.Started) PushToLobby("CHALLENGE_NOTIFY_START", a => new Dictionary<string, object> { { "id", c.Id }, { "is_register", c.Points.ContainsKey(a) ? 1 : 0 } });
            }
        }

        /// <summary>The server starts a tournament of that challenge id and type (a run of that challenge with the quick buys of that type):
        /// TOURNAMENT_NOTIFY_START to every player in the lobby.</summary>
        public void StartTournament(int id, int type)
        {
            if (!Challenges.ContainsKey(id) || !tournamentBuys.ContainsKey(type)) throw new ArgumentException("server tournament ID TYPE: no challenge " + id + " or type " + type);
            var tournament = new Challenge { Id = id, Type = type, Data = Challenges[id].Data };
            lock (sync) lock (state.Sync) tournaments.Add(tournament);
            Change(tournament, "start");
            PushToLobby("TOURNAMENT_NOTIFY_START", a => new Dictionary<string, object> { { "id", id }, { "type", type } });
        }

        /// <summary>The server starts the PK event ID: PK_EVENT_START to every player in the lobby.</summary>
        public void StartPK(int id)
        {
            PushToLobby("PK_EVENT_START", a => new Dictionary<string, object> { { "id", id } });
        }

        void PushToLobby(string cmd, Func<Account, Dictionary<string, object>> data)
        {
            lock (state.Sync)
                foreach (var account in state.Accounts.Values)
                {
                    var session = state.Session(account.UserName);
                    if (session != null) session.Push(cmd, data(account));
                }
        }
    }
}
