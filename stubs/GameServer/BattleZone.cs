// Stand-in for the game's battle server: the zone "BCBattle". QUICK_PLAY seats a player at a table of four; each table spawns fish on a
// timer from the game's fish and path configs and pushes what happens at it to every seat. Plain rules: a shot costs its bullet value;
// a fish is caught once the bullets spent on it reach its multiplier times the catching bullet's value, and pays that much.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class BattleZone : ISessionZone
    {
        readonly GameState state;
        readonly ServerSettings settings;
        /// <summary>The socket server's lock: the spawn timers take it as the requests do.</summary>
        readonly object sync;
        readonly List<BattleTable> tables = new List<BattleTable>();
        readonly Random random = new Random();
        /// <summary>Gun id → its bullet values (gun_config.json).</summary>
        readonly Dictionary<int, List<int>> guns = new Dictionary<int, List<int>>();
        /// <summary>The normal fish of fish_wiki.json; the paths of FishPathAnimationData.json for one fish and for a parade.</summary>
        readonly List<JObject> fishKinds = new List<JObject>();
        readonly List<KeyValuePair<string, JObject>> paths = new List<KeyValuePair<string, JObject>>(), parades = new List<KeyValuePair<string, JObject>>();

        public BattleZone(GameState state, ServerSettings settings, object sync)
        {
            this.state = state;
            this.settings = settings;
            this.sync = sync;
            foreach (var gun in state.Catalogue.Read("gun_config")["Guns"])
                guns[(int)gun["ID"]] = gun["BulletMultiple"].Select(b => (int)b["Money"]).ToList();
            var fishWiki = state.Catalogue.Read("fish_wiki");
            wiki = fishWiki["items"].ToDictionary(f => (int)f["FishKind"], f => (JObject)f);
            effects = fishWiki["fish_special_effect_info"].ToDictionary(e => (int)e["EffectId"], e => (JObject)e);
            foreach (JObject fish in fishWiki["items"])
                if ((int)fish["GroupType"] == 0 && (int)fish["FishKind"] < BossKinds) fishKinds.Add(fish);
            foreach (var path in (JObject)state.Catalogue.Read("../FishPathAnimationData")["Data"])
                ((int)path.Value["FishNum"] > 1 ? parades : paths).Add(new KeyValuePair<string, JObject>(path.Key, (JObject)path.Value));
            state.ResourcesChanged += OthersSeeResources;
        }

        /// <summary>UPDATE_OTHER_USER_RESOURCE: the others at the player's table see their gems.</summary>
        void OthersSeeResources(string userName)
        {
            lock (sync)
            {
                var seat = Seat(userName);
                if (seat != null) seat.Table.Push("UPDATE_OTHER_USER_RESOURCE", new Dictionary<string, object> { { "UserID", seat.Account.Player.PlayerId }, { "gem", seat.Account.Player.Gem } }, seat);
            }
        }

        public BattleSeat Seat(string userName)
        {
            return tables.SelectMany(t => t.Seats).FirstOrDefault(x => x != null && x.Account.UserName == userName);
        }

        static int Int(Dictionary<string, object> data, string key)
        {
            object value;
            return data.TryGetValue(key, out value) && value != null ? Convert.ToInt32(value) : 0;
        }

        public Dictionary<string, object> Login(ClientSession s, string user, string pass, Dictionary<string, object> loginParams)
        {
            var account = state.ZoneLogin(user, pass);
            if (account.Player == null) throw new ServerError("ID_GUI_LOGIN_TOKEN_INVALID");
            s.State = new BattleSeat { Account = account, Session = s };
            return new Dictionary<string, object>();
        }

        /// <summary>GET_USER_INFO: the secret keys the battle service signs with.</summary>
        public void LoggedIn(ClientSession s)
        {
            var p = ((BattleSeat)s.State).Account.Player;
            s.Push("GET_USER_INFO", new Dictionary<string, object> { { "key1", p.Key1 }, { "key2", p.Key2 }, { "key3", p.Key3 } });
        }

        public Dictionary<string, object> Request(ClientSession s, string cmd, Dictionary<string, object> data)
        {
            var seat = (BattleSeat)s.State;
            if (cmd == "QUICK_PLAY")
            {
                QuickPlay(seat);
                return null;
            }
            if (seat.Table == null) throw new ServerError(2, "ID_GUI_BATTLE_NOT_IN_ROOM");
            switch (cmd)
            {
                case "BROADCAST_READY": return new Dictionary<string, object>();
                case "USER_FIRE": return Fire(seat, data);
                case "USER_CATCH_FISH": return Catch(seat, data);
                case "USER_CHAT": return Chat(seat, data);
                case "CHANGE_WING": return ChangeWing(seat, data);
                case "CHANGE_GUN_INGAME": return ChangeGun(seat, data);
                case "USER_CATCH_SPECIAL_FISH": return CatchSpecial(seat, data);
                case "FISH_GAME_START": return FishGameStart(seat, data);
                case "FISH_GAME_PLAY": return FishGamePlay(seat, data);
                case "FISH_GAME_QUIT": return FishGameQuit(seat);
                case "USER_FIRE_SKILL": return FireSkill(seat, data);
                case "USE_SKILL_CATCH_FISH": return SkillCatch(seat, data);
                case "LUCKY_MATCH_SPIN": return LuckyMatchSpin(seat, Int(data, "ID"));
                case "USER_QUIT_BATTLE":
                    Leave(seat);
                    return new Dictionary<string, object>();
            }
            throw new ServerError(1, "ID_GUI_UNKNOWN_COMMAND");
        }

        public void Left(ClientSession s)
        {
            var seat = s.State as BattleSeat;
            if (seat != null) Leave(seat);
        }

        /// <summary>What a seat shows of its player (UserInDeskInfo), and what LOGIN_BATTLE tells the player of themself.</summary>
        internal Dictionary<string, object> Desk(BattleSeat seat)
        {
            var p = seat.Account.Player;
            List<int> values;
            return new Dictionary<string, object>
            {
                { "StationID", seat.Station }, { "UserID", p.PlayerId }, { "Nick", p.Nick }, { "Level", p.Level }, { "Exp", p.Exp },
                { "Gold", seat.Gold }, { "gem", p.Gem }, { "GunID", seat.GunId }, { "WingID", p.ActiveWing },
                { "BulletMultiple", guns.TryGetValue(seat.GunId, out values) ? values[0] : 0 },
            };
        }

        /// <summary>Seats the player at the first table with a free seat (a new table when none has one): LOGIN_BATTLE and ROOM_INFO to them, USER_JOIN to the others.</summary>
        void QuickPlay(BattleSeat seat)
        {
            if (seat.Table != null) throw new ServerError(3, "ID_GUI_BATTLE_ALREADY_IN_ROOM");
            var table = Sit(seat);
            var me = Desk(seat);
            me["energy"] = 0;
            me["quantity"] = GunSkillItems(seat);
            seat.Session.Push("LOGIN_BATTLE", me);
            var others = table.Seats.Where(x => x != null && x != seat).Select(x => (object)Desk(x)).ToList();
            seat.Session.Push("ROOM_INFO", RoomInfo(table, others));
            seat.Session.Push("BATTLE_USER_QUEST", UserQuests(seat));
        }

        /// <summary>Takes the first free seat of the tables (a new table, spawning fish, when none has one); USER_JOIN to the others there.</summary>
        internal BattleTable Sit(BattleSeat seat)
        {
            var table = tables.Find(t => t.FreeStation() >= 0);
            if (table == null) tables.Add(table = new BattleTable());
            seat.Table = table;
            seat.Station = table.FreeStation();
            seat.GunId = seat.Account.Player.ActiveGun;
            table.Seats[seat.Station] = seat;
            table.Push("USER_JOIN", Desk(seat), seat);
            if (table.SpawnTimer == null)
                table.SpawnTimer = new Timer(_ => { lock (sync) Spawn(table); }, null, 0, (int)(settings.FishSpawnSeconds * 1000));
            return table;
        }

        /// <summary>USER_FIRE: the bullet's value is charged and the shot shown to the others; a value the gun has not, or more than the gold, is refused (the gold as it is).</summary>
        internal Dictionary<string, object> Fire(BattleSeat seat, Dictionary<string, object> data)
        {
            int value = Int(data, "BulletMultiple"), gunId = Int(data, "GunID");
            List<int> values;
            if (!guns.TryGetValue(gunId, out values) || !values.Contains(value) || seat.Gold < value)
                return new Dictionary<string, object> { { "StationID", seat.Station }, { "Gold", seat.Gold } };
            seat.Gold -= value;
            seat.GunId = gunId;
            seat.Bullets.Add(value);
            if (seat.Bullets.Count > 100) seat.Bullets.RemoveAt(0);
            var answer = new Dictionary<string, object>
            {
                { "StationID", seat.Station }, { "Gold", seat.Gold }, { "BulletMultiple", value }, { "GunID", gunId },
                { "Angle", data.ContainsKey("Angle") ? data["Angle"] : 0 }, { "LockedFishID", Int(data, "LockedFishID") },
            };
            seat.Table.Push("USER_FIRE", answer, seat);
            return answer;
        }

        /// <summary>USER_CATCH_FISH: spends one fired bullet of that value on the fish hit; pays, and shows the others, each fish caught.</summary>
        internal Dictionary<string, object> Catch(BattleSeat seat, Dictionary<string, object> data)
        {
            int value = Int(data, "BulletMultiple");
            if (!seat.Bullets.Remove(value)) return null;
            var caught = new List<object>();
            var ids = data.ContainsKey("ListFish") ? data["ListFish"] as List<object> : null;
            foreach (var id in ids ?? new List<object>())
            {
                BattleFish fish;
                if (!seat.Table.Fish.TryGetValue(Convert.ToInt32(id), out fish)) continue;
                fish.Spent += value;
                long reward = (long)fish.Multiple * value;
                if (fish.Spent < reward) Hit(fish, data, caught);
                else Caught(seat, fish, reward, caught);
            }
            return Paid(seat, caught, "USER_CATCH_FISH");
        }

        /// <summary>The player's level from their exp (a level gained is paid); the answer of a catch, shown to the others when it caught fish.</summary>
        Dictionary<string, object> Paid(BattleSeat seat, List<object> caught, string cmd)
        {
            var p = seat.Account.Player;
            int level = p.Level;
            while (p.Exp >= GameState.LevelTotalExp(p.Level))
            {
                p.Exp -= GameState.LevelTotalExp(p.Level);
                p.Level++;
            }
            var levelUp = p.Level > level ? LevelUp(seat, level) : null;
            var answer = new Dictionary<string, object>
            {
                { "StationID", seat.Station }, { "GunID", seat.GunId }, { "TotalGold", seat.Gold }, { "Level", p.Level }, { "Exp", p.Exp }, { "catched_fish", caught },
                { "energy", seat.Energy }, { "ec", 0 },
            };
            if (caught.Count > 0) seat.Table.Push(cmd, answer, seat);
            if (levelUp == null) return answer;
            // the level-up reward follows the catch
            seat.Session.Push(cmd, answer);
            seat.Session.Push("LEVEL_UP_REWARD", levelUp);
            return null;
        }

        /// <summary>The seat is freed (USER_LEFT to the others) and the lobby hears the player's gold; an empty table stops and goes.</summary>
        internal void Leave(BattleSeat seat)
        {
            var table = seat.Table;
            if (table == null) return;
            table.Seats[seat.Station] = null;
            seat.Table = null;
            seat.Bullets.Clear();
            table.Push("USER_LEFT", new Dictionary<string, object> { { "StationID", seat.Station } });
            state.ChangeResources(seat.Account.UserName, 0, 0);
            if (table.Seats.All(x => x == null))
            {
                table.SpawnTimer.Dispose();
                tables.Remove(table);
            }
        }

        /// <summary>BATTLE_NOTIFY KickUser to the player at a table (the client leaves the table and logs out); false when they sit at none.</summary>
        public bool Kick(string userName, string message)
        {
            lock (sync)
            {
                var seat = Seat(userName);
                if (seat == null) return false;
                seat.Session.Push("BATTLE_NOTIFY", new Dictionary<string, object> { { "type", 0 }, { "message", message } });
                return true;
            }
        }

        /// <summary>Every FishSpawnSeconds: one fish on a one-fish path, kinds and paths in turn; every ParadeEvery-th time the table is cleared, bosses aside, for a parade.</summary>
        void Spawn(BattleTable table)
        {
            if (!tables.Contains(table)) return;
            long now = GameState.NowMs();
            Expire(table);
            foreach (var gone in table.Fish.Values.Where(f => f.Until < now).ToList()) table.Fish.Remove(gone.Id);
            BossTimer(table, now);
            table.Spawns++;
            var kind = fishKinds[table.Spawns % fishKinds.Count];
            if (settings.ParadeEvery > 0 && table.Spawns % settings.ParadeEvery == 0 && parades.Count > 0)
            {
                foreach (var gone in table.Fish.Values.Where(f => f.Kind < BossKinds).ToList()) table.Fish.Remove(gone.Id);
                table.Push("CLEAR_FISH", new Dictionary<string, object>());
                var parade = parades[table.Spawns / settings.ParadeEvery % parades.Count];
                var list = new List<object>();
                for (int i = 0; i < (int)parade.Value["FishNum"]; i++)
                    list.Add(new Dictionary<string, object> { { "FishID", NewFish(table, kind, now).Id }, { "FishKind", (int)kind["FishKind"] }, { "SpecialKind", 0 } });
                table.Push("SPAWN_PARADE_FISH", new Dictionary<string, object> { { "PathKind", int.Parse(parade.Key) }, { "BirthTime", 0 }, { "ListFish", list }, { "time_server", now } });
                return;
            }
            PushFish(table, NewFish(table, kind, now), now);
        }

        /// <summary>SPAWN_FISH: the fish on the next one-fish path, with the item it carries and its fish game (SpecialKind: the game's id + 1).</summary>
        void PushFish(BattleTable table, BattleFish born, long now)
        {
            var path = paths[table.Spawns % paths.Count];
            var fish = new Dictionary<string, object>
            {
                { "FishID", born.Id }, { "FishKind", born.Kind }, { "PathKind", int.Parse(path.Key) },
                { "PosX", (float)path.Value["PosX"] }, { "PosY", (float)path.Value["PosY"] }, { "PosZ", (float)path.Value["PosZ"] }, { "ItemID", born.ItemShopId },
                { "SpecialKind", born.HasGame ? 1 : 0 },
            };
            table.Push("SPAWN_FISH", new Dictionary<string, object> { { "ListFish", new List<object> { fish } }, { "time_server", now }, { "separation", 0 } });
        }

        BattleFish NewFish(BattleTable table, JObject kind, long now)
        {
            var fish = new BattleFish
            {
                Id = table.NextFishId++,
                Kind = (int)kind["FishKind"],
                Multiple = random.Next((int)kind["MultipleMin"], (int)kind["MultipleMax"] + 1),
                Until = now + (long)(settings.FishLifeSeconds * 1000),
            };
            table.Fish[fish.Id] = fish;
            return fish;
        }
    }
}
