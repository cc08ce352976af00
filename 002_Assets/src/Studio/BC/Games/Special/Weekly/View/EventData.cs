/*
 * Wraps one event's raw server dictionary: it keeps the dictionary whole, reads the event type and
 * turns each entry of "details" into a milestone.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class EventData
    {
        public int EventType;
        public bool IsHide;
        public bool IsHaveGiftReceive;
        public Dictionary<string, object> RawData;
        public List<EventMileStoneData> MileStones = new List<EventMileStoneData>();

        public EventData(Dictionary<string, object> data)
        {
            RawData = data;
            EventType = Utils.Get<int>(data, "type", true);
            var details = Utils.Get<List<object>>(data, "details");
            if (details != null)
            {
                // Each detail is cast to a dictionary, so an entry of another type throws
                // InvalidCastException. A missing details list leaves MileStones empty.
                foreach (Dictionary<string, object> detail in details)
                {
                    MileStones.Add(new EventMileStoneData().Parse(detail));
                }
            }
        }
    }
}
