/*
 * Parses one wheel's server entry into the wheel ID and a map from segment ID to bonus value,
 * which DailyWheelBonusView lays out around the wheel and DailyWheelView reads to learn the amount
 * won.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class DailyWheelBonusData
    {
        public int WheelID;
        public Dictionary<int, long> WheelBonusValues;

        public DailyWheelBonusData Parse(Dictionary<string, object> data)
        {
            WheelID = data.Get<int>("event_detail_id");
            var bonusValues = data.Get<List<object>>("items");
            if (bonusValues != null && bonusValues.Count > 0)
            {
                // Stays null when items is missing or empty; Add throws on a repeated segment id.
                WheelBonusValues = new Dictionary<int, long>(); 
                foreach (Dictionary<string, object> bonusvalue in bonusValues)
                {
                    var id = bonusvalue.Get<int>("id");
                    var value = bonusvalue.Get<long>("value");
                    WheelBonusValues.Add(id, value);
                }
            }
            return this;
        }
    }
}
