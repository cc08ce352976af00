/*
 * Describes a parade of fish that share one path and birth time. Parse reads both, then builds one
 * FishInfo for each dictionary in the ListFish entry.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class ParadeFishRealTimeInfo
    {
        public int PathKind;
        public int BirthTime;
        public List<FishInfo> ListFish = new List<FishInfo>();

        public ParadeFishRealTimeInfo Parse(Dictionary<string, object> data)
        {
            PathKind = Utils.Get<int>(data, "PathKind");
            BirthTime = Utils.Get<int>(data, "BirthTime");
            // Each Parse makes a new list, so parsing again does not append to earlier fish. A
            // missing ListFish leaves the list empty.
            ListFish = new List<FishInfo>();
            List<object> listFish = Utils.Get<List<object>>(data, "ListFish");
            if (listFish != null)
            {
                // Each element is cast to a dictionary, so an element of any other type throws.
                foreach (Dictionary<string, object> fish in listFish)
                {
                    ListFish.Add(new FishInfo().Parse(fish));
                }
            }
            return this;
        }
    }
}
