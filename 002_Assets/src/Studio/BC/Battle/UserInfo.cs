/*
 * Holds my own player data from the server. Parse reads each key with the extra true argument and
 * returns the same instance.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class UserInfo
    {
        public int UserId;
        public int StationId { get; set; }
        public int Level { get; set; }
        public long Exp;
        public long Gold;
        public long Gem;
        public int UserSkillPercent;

        public UserInfo Parse(Dictionary<string, object> data)
        {
            UserId = Utils.Get<int>(data, "UserID", true);
            StationId = Utils.Get<int>(data, "StationID", true);
            Level = Utils.Get<int>(data, "Level", true);
            Exp = Utils.Get<long>(data, "Exp", true);
            Gold = Utils.Get<long>(data, "Gold", true);
            Gem = Utils.Get<long>(data, "gem", true);
            // The skill percentage is read from the server's energy key.
            UserSkillPercent = Utils.Get<int>(data, "energy", true);
            return this;
        }
    }
}
