/*
 * Feeds LoadData a config name and a JSON text holding an items array, then checks how each named
 * config is stored: consumables and VIP levels go into maps, and the cash shop goes into a list.
 */
using Xunit;

namespace Game.Tests
{
    public class DataConfigManagerTests
    {
        [Fact]
        public void ConsumablesAreKeyedByShopIdAndALaterRowReplacesAnEarlierOne()
        {
            var data = new DataConfigManager();
            data.LoadData("consumable_item", @"{""items"": [
                {""shop_id"": 5, ""quantity"": 1, ""PriorityOrder"": 2},
                {""shop_id"": 7, ""quantity"": 3, ""PriorityOrder"": 1},
                {""shop_id"": 5, ""quantity"": 9, ""PriorityOrder"": 3}]}");
            // Shop ids 5 and 7 give two entries. The third row, again id 5, replaces quantity 1
            // with 9.
            Assert.Equal(2, data.ListConsumable.Count);
            Assert.Equal(9, data.ListConsumable[5].Quantity);
        }

        [Fact]
        public void ShopIsSortedByOrderAndVipLevelsAreKeyedByLevel()
        {
            var data = new DataConfigManager();
            data.LoadData("cash_shop", @"{""items"": [{""ShopId"": 1, ""Order"": 3}, {""ShopId"": 2, ""Order"": 1}, {""ShopId"": 3, ""Order"": 2}]}");
            // Orders 3, 1, 2 for ids 1, 2, 3 come out sorted ascending as ids 2, 3, 1.
            Assert.Equal(new[] { 2, 3, 1 }, data.Shop.ConvertAll(s => s.ShopId).ToArray());
            data.LoadData("level_vip_info", @"{""items"": [{""Level"": 0}, {""Level"": 4}]}");
            Assert.True(data.VipInfo.ContainsKey(4));
            Assert.Equal(2, data.VipInfo.Count);
        }

        [Fact]
        public void AShopConfigWithoutItemsLeavesTheShopAsItWas()
        {
            var data = new DataConfigManager();
            data.LoadData("cash_shop", @"{""items"": [{""ShopId"": 1, ""Order"": 1}]}");
            // An empty object with no items key keeps the single row from the first load.
            data.LoadData("cash_shop", "{}");
            Assert.Single(data.Shop);
        }
    }
}
