using System.Collections.Generic;

namespace Studio.BC
{
    public partial class ItemData
    {
        public EnumItemType ItemType;
        public int ShopId;
        public int Quantity;
        public int BaseID;
        public int Id;
        public string Asset;

        public ItemData(ItemBaseData baseData)
        {
            ItemType = baseData.ItemType;
            ShopId = baseData.ShopId;
            Quantity = baseData.Quantity;
            BaseID = baseData.BaseID;
        }

        public ItemData(Dictionary<string, object> data) : this(new ItemBaseData(data))
        {
            Id = Utils.Get<int>(data, "Id", true);
            Asset = Utils.Get<string>(data, "Asset", true);
        }
    }
}
