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

        public ItemData(Dictionary<string, object> data)
        {
            ItemType = (EnumItemType)Utils.Get<int>(data, "itemGroupType", true);
            ShopId = Utils.Get<int>(data, "shop_id", true);
            Quantity = Utils.Get<int>(data, "quantity", true);
            BaseID = Utils.Get<int>(data, "BaseID", true);
            Id = Utils.Get<int>(data, "Id", true);
            Asset = Utils.Get<string>(data, "Asset", true);
        }
    }
}
