// Stand-in for the game's battle server: special fish, card drops, the 1-2-3 fish game, bosses and the jackpot. Plain rules: the catcher of a
// special fish takes the fish its effect reaches (the client names them), each paid its multiplier times the bullet that caught the special
// fish (a black hole takes fish for a while); a wheel fish draws one reward of its suite; every CardDropEvery-th fish drops an effect card;
// a fish game holds the fish's gold until the player quits; a boss pays its catcher (the jackpot boss with the jackpot), one comes every
// BossEverySeconds.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class FishGame
    {
        public long Gold, Prize;
        public double Multiplier;
        public int PlaysLeft;
        /// <summary>The server's hand in the next play: 1 scissors, 2 hammer, 3 bag.</summary>
        public int Hand;
        public bool Started;
    }

    /// <summary>What a special fish or a gun skill lets its user take: fish paid their multiplier times Value, until then (ms).</summary>
    public class SpecialCatch
    {
        public long Value, Until;
        public bool Repeats;
    }

    public partial class BattleSeat
    {
        public readonly Dictionary<int, SpecialCatch> Specials = new Dictionary<int, SpecialCatch>();
        public FishGame Game;
        public int Energy;
        public int Catches;
    }

    public partial class BattleFish
    {
        /// <summary>The shop id of the consumable the fish carries; whether it carries the 1-2-3 game.</summary>
        public int ItemShopId;
        public bool HasGame;
    }

    public partial class BattleTable
    {
        public long NextBossAt;
        public int Bosses;
    }

    public partial class BattleZone
    {
        /// <summary>Fish kinds from BossKinds on are bosses; JackpotBoss brings the jackpot. Group types of fish_wiki.json.</summary>
        const int BossKinds = 100, JackpotBoss = 105, BlackHole = 1, Wheel = 5;
        /// <summary>The fish of fish_wiki.json by kind, and its special fish effects by id.</summary>
        readonly Dictionary<int, JObject> wiki, effects;
        long jackpot;

        JObject Wiki(int kind)
        {
            return wiki[kind];
        }

        /// <summary>One reward of a suite of suite_drop_rate.json, drawn at random.</summary>
        Dictionary<string, object> Draw(int suite)
        {
            var items = state.Catalogue.Read("suite_drop_rate")["items"].First(s => (int)s["SuiteDropRateId"] == suite)["ListItem"].ToList();
            return JsonPlain.ToDictionary(items[random.Next(items.Count)]);
        }

        /// <summary>Pays the seat's purse (the player's gold, a challenge's battle gold) and shows the player it (UPDATE_USER_RESOURCE at the table).</summary>
        void Pay(BattleSeat seat, long gold)
        {
            seat.Gold += gold;
            seat.Session.Push("UPDATE_USER_RESOURCE", new Dictionary<string, object> { { "Gold", seat.Gold } });
        }

        /// <summary>Takes the fish off the table and pays its catcher: gold (a fish game holds it), exp, energy, the quests and the week's catches,
        /// the item it carries, a dropped card, a wheel's reward; a special fish lets its catcher take the fish its effect reaches.</summary>
        void Caught(BattleSeat seat, BattleFish fish, long reward, List<object> caught)
        {
            var a = seat.Account;
            var p = a.Player;
            seat.Table.Fish.Remove(fish.Id);
            p.Exp += fish.Multiple;
            seat.Energy = Math.Min(100, seat.Energy + fish.Multiple);
            long week;
            p.QuestProgress.TryGetValue("1_0", out week);
            p.QuestProgress["1_0"] = week + 1;
            RoomQuestCatch(seat, fish.Kind);
            UserQuestCatch(seat, fish.Kind);
            if (fish.Kind >= BossKinds)
            {
                BossCaught(seat, fish, reward);
                return;
            }
            var entry = new Dictionary<string, object> { { "FishID", fish.Id }, { "GoldReward", reward } };
            caught.Add(entry);
            if (fish.HasGame)
            {
                seat.Game = new FishGame { Gold = reward, Hand = random.Next(1, 4) };
                entry["fish_game_gold"] = reward;
            }
            else seat.Gold += reward;
            var items = new List<object>();
            if (fish.ItemShopId > 0) items.Add(LobbyService.Item(2, fish.ItemShopId, 1));
            var kind = Wiki(fish.Kind);
            int group = (int)kind["GroupType"];
            if (group != 0) seat.Specials[fish.Id] = new SpecialCatch { Value = reward / fish.Multiple, Until = GameState.NowMs() + 10000, Repeats = group == BlackHole };
            if (group == Wheel)
            {
                var drawn = Draw((int)effects[(int)kind["EffectId"]]["EffectValue"]);
                items.Add(drawn);
                entry["special_fish_info"] = new Dictionary<string, object> { { "idSuiteDropRate", drawn["BaseID"] } };
            }
            if (settings.CardDropEvery > 0 && ++seat.Catches % settings.CardDropEvery == 0)
            {
                var cards = Cards();
                int card = cards[seat.Catches / settings.CardDropEvery % cards.Count];
                items.Add(LobbyService.Item(2, card, 1));
                entry["COF"] = new Dictionary<string, object> { { "shop_id", card }, { "quantity", 1 } };
            }
            if (items.Count > 0) state.Lobby.Grant(a, items);
        }

        /// <summary>The fish named (bosses aside) that are still on the table, each paid its multiplier times value.</summary>
        List<object> CatchNamed(BattleSeat seat, object ids, long value)
        {
            var caught = new List<object>();
            foreach (var id in ids as List<object> ?? new List<object>())
            {
                BattleFish fish;
                if (seat.Table.Fish.TryGetValue(Convert.ToInt32(id), out fish) && fish.Kind < BossKinds) Caught(seat, fish, fish.Multiple * value, caught);
            }
            return caught;
        }

        /// <summary>USER_CATCH_SPECIAL_FISH: the fish a special fish the player caught reaches ("ids"); nothing once its effect is over.</summary>
        internal Dictionary<string, object> CatchSpecial(BattleSeat seat, Dictionary<string, object> data)
        {
            SpecialCatch special;
            int id = Int(data, "FishID");
            if (!seat.Specials.TryGetValue(id, out special) || special.Until < GameState.NowMs()) return null;
            if (!special.Repeats) seat.Specials.Remove(id);
            return Paid(seat, CatchNamed(seat, data.ContainsKey("ids") ? data["ids"] : null, special.Value), "USER_CATCH_SPECIAL_FISH");
        }

        JObject OneTwoThree()
        {
            return (JObject)state.Catalogue.Read("../fish_game_config")["items"].First(g => (int)g["fish_game_id"] == 0);
        }

        /// <summary>FISH_GAME_START: the 1-2-3 game of the fish game fish the player caught, with its times to play and the prize of a win.</summary>
        Dictionary<string, object> FishGameStart(BattleSeat seat, Dictionary<string, object> data)
        {
            var game = seat.Game;
            if (game == null || game.Started) throw new ServerError(20, "ID_GUI_FISH_GAME_NOT_FOUND");
            var config = OneTwoThree();
            game.Started = true;
            game.PlaysLeft = (int)config["times_play"];
            game.Multiplier = (double)config["reward_multiplier"];
            game.Prize = (long)(game.Gold * game.Multiplier);
            return new Dictionary<string, object> { { "prize_gold", game.Prize } };
        }

        /// <summary>FISH_GAME_PLAY: the player's hand against the server's: a win takes the prize (the next one grows), a loss loses the gold, a draw keeps it.</summary>
        Dictionary<string, object> FishGamePlay(BattleSeat seat, Dictionary<string, object> data)
        {
            var game = seat.Game;
            if (game == null || !game.Started || game.Gold == 0 || game.PlaysLeft == 0) throw new ServerError(20, "ID_GUI_FISH_GAME_NOT_FOUND");
            int hand = game.Hand, result = (Int(data, "one_two_three_id") - hand + 3) % 3;
            game.PlaysLeft--;
            if (result == 1)
            {
                game.Gold = game.Prize;
                game.Prize = (long)(game.Gold * game.Multiplier);
            }
            if (result == 2) game.Gold = 0;
            game.Hand = random.Next(1, 4);
            return new Dictionary<string, object>
            {
                { "times_play_left", game.PlaysLeft }, { "one_two_three_id", hand }, { "current_gold", game.Gold }, { "prize_gold", game.Prize }, { "result", result == 0 ? 3 : result },
            };
        }

        /// <summary>FISH_GAME_QUIT: the player takes the game's gold.</summary>
        Dictionary<string, object> FishGameQuit(BattleSeat seat)
        {
            var game = seat.Game;
            if (game == null) throw new ServerError(20, "ID_GUI_FISH_GAME_NOT_FOUND");
            seat.Game = null;
            Pay(seat, game.Gold);
            return new Dictionary<string, object> { { "current_gold", game.Gold } };
        }

        /// <summary>C_BD and BOSS_REWARD, or JACKPOT_BOSS_REWARD with the jackpot: the boss's catcher is paid.</summary>
        void BossCaught(BattleSeat seat, BattleFish boss, long reward)
        {
            var p = seat.Account.Player;
            string cmd = "BOSS_REWARD";
            if (boss.Kind == JackpotBoss)
            {
                reward += jackpot;
                jackpot = 0;
                cmd = "JACKPOT_BOSS_REWARD";
            }
            else seat.Table.Push("C_BD", new Dictionary<string, object> { { "BossID", boss.Id }, { "UserID", p.PlayerId }, { "GoldReward", reward } });
            seat.Gold += reward;
            seat.Table.Push(cmd, new Dictionary<string, object> { { "GoldReward", reward }, { "UserID", p.PlayerId }, { "BossID", boss.Id }, { "StationID", seat.Station }, { "TotalGold", seat.Gold } });
        }

        /// <summary>The kind of the table's next boss: the bosses of fish_wiki.json in turn.</summary>
        int NextBossKind(BattleTable table)
        {
            var bosses = wiki.Keys.Where(k => k >= BossKinds).OrderBy(k => k).ToList();
            return bosses[table.Bosses % bosses.Count];
        }

        /// <summary>When the table's next boss comes (nTSP, seconds) and its kind.</summary>
        void NextBoss(BattleTable table, Dictionary<string, object> data, long now)
        {
            if (table.NextBossAt == 0) table.NextBossAt = now + settings.BossEverySeconds * 1000L;
            data["nTSP"] = settings.BossEverySeconds > 0 ? (table.NextBossAt - now) / 1000f : 0f;
            data["NextBossKind"] = settings.BossEverySeconds > 0 ? NextBossKind(table) : 0;
        }

        void BossTimer(BattleTable table, long now)
        {
            if (settings.BossEverySeconds > 0 && table.NextBossAt > 0 && table.NextBossAt <= now) SpawnBoss(table, NextBossKind(table), now);
        }

        /// <summary>SPAWN_BOSS, with the next boss to come and (the jackpot boss) how long it stays and the jackpot.</summary>
        void SpawnBoss(BattleTable table, int kind, long now)
        {
            var boss = NewFish(table, Wiki(kind), now);
            table.Bosses++;
            table.NextBossAt = now + settings.BossEverySeconds * 1000L;
            var data = new Dictionary<string, object>
            {
                { "FishID", boss.Id }, { "FishKind", kind }, { "PathKind", int.Parse(paths[table.Spawns % paths.Count].Key) }, { "BirthTime", 0 }, { "time_server", now },
                { "remaining_time", (int)settings.FishLifeSeconds },
            };
            NextBoss(table, data, now);
            table.Push("SPAWN_BOSS", data);
            if (kind == JackpotBoss) table.Push("JACKPOT_PRICE_UPDATE", new Dictionary<string, object> { { "JackpotPrice", jackpot } });
        }

        Dictionary<string, object> RoomInfo(BattleTable table, List<object> others)
        {
            var data = new Dictionary<string, object> { { "UserInfoInDesk", others }, { "quest_data", Quest(RoomQuest(table)) } };
            NextBoss(table, data, GameState.NowMs());
            return data;
        }

        /// <summary>Server verb: a fish of that kind at the player's table now, carrying a consumable (its shop id) or the 1-2-3 game; false when they sit at none.</summary>
        public bool SpawnFish(string userName, int kind, int itemShopId, bool game)
        {
            lock (sync)
            {
                var seat = Seat(userName);
                if (seat == null) return false;
                long now = GameState.NowMs();
                var fish = NewFish(seat.Table, Wiki(kind), now);
                fish.ItemShopId = itemShopId;
                fish.HasGame = game;
                seat.Table.Spawns++;
                PushFish(seat.Table, fish, now);
                return true;
            }
        }

        /// <summary>Server verb: a boss of that kind at the player's table now; false when they sit at none.</summary>
        public bool SpawnBoss(string userName, int kind)
        {
            lock (sync)
            {
                var seat = Seat(userName);
                if (seat != null) SpawnBoss(seat.Table, kind, GameState.NowMs());
                return seat != null;
            }
        }

        /// <summary>Server verb: the jackpot rises; every table sees it (JACKPOT_PRICE_UPDATE).</summary>
        public void RaiseJackpot(long gold)
        {
            lock (sync)
            {
                jackpot += gold;
                foreach (var table in tables) table.Push("JACKPOT_PRICE_UPDATE", new Dictionary<string, object> { { "JackpotPrice", jackpot } });
            }
        }
    }
}
