/*
 * Holds the popup's parsed config: wheel bonus tables keyed by wheel ID and VIP bonus percentages
 * keyed by required VIP level. DailyWheelView creates a fresh instance and fills it from one
 * response through SetWheelData and SetVIPData.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class DailyWheelData
    {
        public Dictionary<int ,int> VIPBonuses;
        public Dictionary<int, DailyWheelBonusData> WheelBonuses;
        
        public void SetVIPData(Dictionary<string, object> data)
        {
            var vipBonuses = data.Get<List<object>>("vip_bonus");
            if (vipBonuses != null &&vipBonuses.Count > 0)
            {
                // Stays null when vip_bonus is missing or empty; a repeated level keeps the last
                // percentage read.
                VIPBonuses = new Dictionary<int, int>();
                foreach (Dictionary<string, object> vipBonus in vipBonuses)
                {
                    var vipRequire = vipBonus.Get<int>("vipRequire");
                    var bonusPercent = vipBonus.Get<int>("vipBonus");
                    if (!VIPBonuses.ContainsKey(vipRequire))
                    {
                        VIPBonuses.Add(vipRequire, bonusPercent);
                    }
                    else
                    {
                        VIPBonuses[vipRequire] = bonusPercent;
                    }
                }
            }
        }

        public void SetWheelData(Dictionary<string, object> data)
        {
            var bonuses = data.Get<List<object>>("details");
            // Always replaced by a new dictionary, left empty when details is missing; Add throws
            // on a repeated wheel ID.
            WheelBonuses = new Dictionary<int, DailyWheelBonusData>();
            if (bonuses != null && bonuses.Count > 0)
            {
                foreach (Dictionary<string, object> bonusData in bonuses)
                {
                    var newBonusObject = new DailyWheelBonusData().Parse(bonusData);
                    WheelBonuses.Add(newBonusObject.WheelID, newBonusObject);
                }
            }   
        }
    }
}
