/*
 * Reads the shared fields of an item grant from a dictionary; ItemData and SuiteCommonData both
 * build from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class ItemBaseData
    {
        public EnumItemType ItemType;
        public int ShopId;
        public int Quantity;
        public int BaseID;

        public ItemBaseData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            // These keys use a different spelling (itemGroupType, shop_id, quantity) from
            // ShopItemData's keys, while BaseID matches.
            ItemType = (EnumItemType)Utils.Get<int>(data, "itemGroupType", true);
            ShopId = Utils.Get<int>(data, "shop_id", true);
            Quantity = Utils.Get<int>(data, "quantity", true);
            BaseID = Utils.Get<int>(data, "BaseID", true);
        }
    }
}
