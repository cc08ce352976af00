// Stand-in for the game's battle server: one table of the battle zone, its four seats, its live fish and its spawn timer.
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public partial class BattleSeat
    {
        public Account Account;
        public ClientSession Session;
        public BattleTable Table;
        public int Station;
        public int GunId;
        /// <summary>The gold the seat shoots with and is paid in: the player's own.</summary>
        public virtual long Gold { get { return Account.Player.Gold; } set { Account.Player.Gold = value; } }
        /// <summary>The values of the bullets fired and not yet spent on a catch, oldest first.</summary>
        public readonly List<int> Bullets = new List<int>();
    }

    public partial class BattleFish
    {
        public int Id;
        public int Kind;
        public int Multiple;
        /// <summary>What the bullets that hit it cost so far.</summary>
        public long Spent;
        /// <summary>Server time (ms) it has swum off the screen by.</summary>
        public long Until;
    }

    public partial class BattleTable
    {
        public readonly BattleSeat[] Seats = new BattleSeat[4];
        public readonly Dictionary<int, BattleFish> Fish = new Dictionary<int, BattleFish>();
        public int NextFishId = 1;
        public int Spawns;
        public Timer SpawnTimer;

        public int FreeStation()
        {
            return System.Array.IndexOf(Seats, null);
        }

        /// <summary>Pushes to every seat but the one left out.</summary>
        public void Push(string cmd, Dictionary<string, object> data, BattleSeat except = null)
        {
            foreach (var seat in Seats)
                if (seat != null && seat != except) seat.Session.Push(cmd, data);
        }
    }
}
