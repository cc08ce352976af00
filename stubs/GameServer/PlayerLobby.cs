// Stand-in for the game's servers: a player's lobby state (mailbox, friends, friend requests and gifts, claimed life quests and achievements, used gift codes, skill items).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class Mail
    {
        public int Id;
        public string Title;
        public string Desc;
        /// <summary>The rewards: {itemGroupType, shop_id, quantity} each.</summary>
        public List<object> Items;
        public DateTime Date;
        /// <summary>0 new, 1 read, 2 rewards received.</summary>
        public int Status;

        public bool Pending { get { return Items.Count > 0 && Status != 2; } }
    }

    public class PlayerLobby
    {
        public readonly List<Mail> Mails = new List<Mail>();
        public readonly HashSet<int> Friends = new HashSet<int>();
        /// <summary>Player ids that asked to be friends.</summary>
        public readonly HashSet<int> Requests = new HashSet<int>();
        /// <summary>Friends whose gift waits to be received.</summary>
        public readonly HashSet<int> Gifts = new HashSet<int>();
        public readonly HashSet<int> ReceivedQuests = new HashSet<int>();
        public readonly HashSet<int> ReceivedAchievements = new HashSet<int>();
        public readonly HashSet<string> UsedCodes = new HashSet<string>();
        /// <summary>Skill item shop id → quantity.</summary>
        public readonly Dictionary<int, long> Skills = new Dictionary<int, long>();
    }
}
