/*
 * Checks that DailyWheelData turns one parsed JSON config into wheel values keyed by
 * event_detail_id and then by item id, plus VIP bonuses keyed by vipRequire.
 */
using Studio;
using Studio.BC;
using Xunit;

namespace Game.Tests
{
    public class DailyWheelDataTests
    {
        /// <summary>
        /// The 5000000000 value is beyond int range, so values must be held as long. The two rows
        /// with vipRequire 3 check which row wins.
        /// </summary>
        const string Config = @"{
            ""details"": [
                { ""event_detail_id"": 1, ""items"": [ { ""id"": 1, ""value"": 1000 }, { ""id"": 2, ""value"": 5000000000 } ] },
                { ""event_detail_id"": 2, ""items"": [ { ""id"": 1, ""value"": 20 } ] }
            ],
            ""vip_bonus"": [
                { ""id"": 1, ""vipRequire"": 1, ""vipBonus"": 10 },
                { ""id"": 2, ""vipRequire"": 3, ""vipBonus"": 30 },
                { ""id"": 3, ""vipRequire"": 3, ""vipBonus"": 35 }
            ]
        }";

        [Fact]
        public void ConfigTextGivesEachWheelItsValuesAndTheVipBonuses()
        {
            var data = new DailyWheelData();
            var raw = Utils.JsonToDictionary(Config);
            // Both setters read the same dictionary, and each takes only its own section.
            data.SetWheelData(raw);
            data.SetVIPData(raw);

            Assert.Equal(2, data.WheelBonuses.Count);
            Assert.Equal(1000L, data.WheelBonuses[1].WheelBonusValues[1]);
            Assert.Equal(5000000000L, data.WheelBonuses[1].WheelBonusValues[2]);
            Assert.Equal(20L, data.WheelBonuses[2].WheelBonusValues[1]);
            Assert.Equal(10, data.VIPBonuses[1]);
            Assert.Equal(35, data.VIPBonuses[3]); // a later row for the same VIP level replaces the earlier one
        }
    }
}
