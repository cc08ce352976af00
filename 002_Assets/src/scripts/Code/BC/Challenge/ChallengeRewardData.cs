/*
 * Holds one reward line read from a dictionary: a rank range from RankFrom to RankTo with its gold
 * and medal amounts. Any missing key reads as 0.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class ChallengeRewardData
    {
        public int RankFrom;
        public int RankTo;
        public int Gold;
        public int Medal;

        public ChallengeRewardData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            RankFrom = Utils.Get<int>(data, "RankFrom");
            RankTo = Utils.Get<int>(data, "RankTo");
            Gold = Utils.Get<int>(data, "Gold");
            Medal = Utils.Get<int>(data, "Medal");
        }
    }
}
