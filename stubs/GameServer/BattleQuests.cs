// Stand-in for the game's battle server: the quests of a battle. The room quest: the table catches RoomQuestFish fish of one kind (the normal
// kinds in turn), then the player who caught the last is paid RoomQuestReward and the next quest starts. The lucky match: a player has a quest per rank (1 bronze
// to 3 gold), rank * UserQuestFish fish of one kind; a quest done is spun (LUCKY_MATCH_SPIN) for one reward of suite_drop_rate 3, and the
// next quest of its rank starts. Each level gained pays suite_common 1.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class BattleQuest
    {
        public int Id, Group, Target, Count, Need;
    }

    public partial class BattleSeat
    {
        /// <summary>The lucky match quests by rank.</summary>
        public readonly Dictionary<int, BattleQuest> Quests = new Dictionary<int, BattleQuest>();
    }

    public partial class BattleTable
    {
        public BattleQuest RoomQuest;
    }

    public partial class BattleZone
    {
        const int LuckyMatchSuite = 3, LevelUpSuite = 1;
        int nextQuest = 1;

        BattleQuest NewQuest(int group, int need)
        {
            int id = nextQuest++;
            return new BattleQuest { Id = id, Group = group, Target = (int)fishKinds[(id - 1) % fishKinds.Count]["FishKind"], Need = need };
        }

        /// <summary>A quest as UserQuestData and the room quest read it.</summary>
        static Dictionary<string, object> Quest(BattleQuest q)
        {
            return new Dictionary<string, object>
            {
                { "ID", q.Id }, { "group_id", q.Group }, { "quest_target", q.Target }, { "current_quantity", q.Count }, { "quest_quantity", q.Need }, { "suite_drop_rate", LuckyMatchSuite },
            };
        }

        BattleQuest RoomQuest(BattleTable table)
        {
            return table.RoomQuest ?? (table.RoomQuest = NewQuest(0, settings.RoomQuestFish));
        }

        /// <summary>ROOM_QUEST: the progress of the table's quest; done, with the reward its finisher is paid, then the next quest.</summary>
        void RoomQuestCatch(BattleSeat seat, int kind)
        {
            var table = seat.Table;
            var quest = RoomQuest(table);
            if (quest.Target != kind) return;
            quest.Count++;
            var data = Quest(quest);
            if (quest.Count >= quest.Need)
            {
                data["reward"] = settings.RoomQuestReward;
                Pay(seat, settings.RoomQuestReward);
                table.RoomQuest = NewQuest(0, settings.RoomQuestFish);
            }
            table.Push("ROOM_QUEST", data);
            if (table.RoomQuest != quest) table.Push("ROOM_QUEST", Quest(table.RoomQuest));
        }

        /// <summary>BATTLE_USER_QUEST at the table: the player's lucky match quests.</summary>
        Dictionary<string, object> UserQuests(BattleSeat seat)
        {
            for (int rank = 1; rank <= 3; rank++)
                if (!seat.Quests.ContainsKey(rank)) seat.Quests[rank] = NewQuest(rank, rank * settings.UserQuestFish);
            return new Dictionary<string, object> { { "listQuest", seat.Quests.Values.Select(x => (object)Quest(x)).ToList() } };
        }

        /// <summary>BATTLE_USER_QUEST: a quest's progress; NOTIFY_USER_FINISH_QUEST once it is done.</summary>
        void UserQuestCatch(BattleSeat seat, int kind)
        {
            foreach (var quest in seat.Quests.Values.Where(x => x.Target == kind && x.Count < x.Need))
            {
                quest.Count++;
                seat.Session.Push("BATTLE_USER_QUEST", Quest(quest));
                if (quest.Count == quest.Need) seat.Session.Push("NOTIFY_USER_FINISH_QUEST", new Dictionary<string, object>());
            }
        }

        /// <summary>LUCKY_MATCH_SPIN: a quest done pays one reward of its suite, drawn; the next quest of its rank comes (BATTLE_USER_QUEST at 0).</summary>
        Dictionary<string, object> LuckyMatchSpin(BattleSeat seat, int questId)
        {
            var quest = seat.Quests.Values.FirstOrDefault(x => x.Id == questId);
            if (quest == null || quest.Count < quest.Need) throw new ServerError(23, "ID_GUI_QUEST_NOT_COMPLETE");
            var reward = Draw(LuckyMatchSuite);
            state.Lobby.Grant(seat.Account, new List<object> { reward });
            seat.Quests[quest.Group] = NewQuest(quest.Group, quest.Group * settings.UserQuestFish);
            seat.Session.Push("BATTLE_USER_QUEST", Quest(seat.Quests[quest.Group]));
            return new Dictionary<string, object>
            {
                { "idSuiteDropRate", reward["BaseID"] }, { "shop_id", reward["shop_id"] }, { "quantity", reward["quantity"] }, { "itemGroupType", reward["itemGroupType"] },
            };
        }

        /// <summary>Each level gained pays the level-up suite; what LEVEL_UP_REWARD tells.</summary>
        Dictionary<string, object> LevelUp(BattleSeat seat, int from)
        {
            var rewards = new List<object>();
            for (int level = from + 1; level <= seat.Account.Player.Level; level++)
            {
                state.Lobby.Grant(seat.Account, state.Lobby.SuiteItems(LevelUpSuite));
                rewards.Add(new Dictionary<string, object> { { "Level", level }, { "suite_common_id", LevelUpSuite } });
            }
            return new Dictionary<string, object> { { "StationID", seat.Station }, { "reward", rewards } };
        }
    }
}
