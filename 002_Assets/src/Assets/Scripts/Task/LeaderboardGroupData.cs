/*
 * Wraps a leaderboard response as raw data, together with its type and an update flag.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class LeaderboardGroupData
    {
        public bool IsUpdatedData;
        public EnumLeaderboardType Type;
        public Dictionary<string, object> RawData;

        public LeaderboardGroupData(Dictionary<string, object> data)
        {
            RawData = data;
        }
    }
}
