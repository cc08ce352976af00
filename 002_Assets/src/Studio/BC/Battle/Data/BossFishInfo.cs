/*
 * Holds a boss fish read from a server dictionary. Parse fills the fields from their keys and
 * returns the same instance, so it can be chained after new.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class BossFishInfo
    {
        public int FishId;
        public int FishKind;
        public int PathKind;
        public long BirthTime;

        public BossFishInfo Parse(Dictionary<string, object> data)
        {
            FishId = Utils.Get<int>(data, "FishID");
            FishKind = Utils.Get<int>(data, "FishKind");
            PathKind = Utils.Get<int>(data, "PathKind");
            BirthTime = Utils.Get<long>(data, "BirthTime");
            return this;
        }
    }
}
