/*
 * Holds one buy-more option read from a dictionary by key name. Any missing key leaves its field
 * at 0.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class BuyMoreData
    {
        public int TimeBuy;
        public int RequireVIP;
        public int Cost;
        public int CostCurrency;
        public int BulletReceive;
        public long GoldBattleReceive;

        public BuyMoreData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            TimeBuy = Utils.Get<int>(data, "TimeBuy");
            RequireVIP = Utils.Get<int>(data, "RequireVIP");
            Cost = Utils.Get<int>(data, "Cost");
            CostCurrency = Utils.Get<int>(data, "CostCurrency");
            BulletReceive = Utils.Get<int>(data, "BulletReceive");
            // This field is a long because JsonToDictionary keeps amounts outside the int range as
            // long. An int value is widened by Get through ChangeType.
            GoldBattleReceive = Utils.Get<long>(data, "GoldBattleReceive");
        }
    }
}
