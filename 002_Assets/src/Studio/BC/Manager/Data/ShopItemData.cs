/*
 * Reads one shop entry from a dictionary: Id, ShopId, Key, Order, LocId, item type, Quantity,
 * BaseID and a hidden flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class ShopItemData
    {
        public int Id;
        public int ShopId;
        public string Key;
        public int Order;
        public string LocId;
        public EnumItemType ItemType;
        public int Quantity;
        public int BaseID;
        public bool IsHidden;

        public ShopItemData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            Id = Utils.Get<int>(data, "Id", true);
            ShopId = Utils.Get<int>(data, "ShopId", true);
            Key = Utils.Get<string>(data, "Key", true);
            Order = Utils.Get<int>(data, "Order", true);
            LocId = Utils.Get<string>(data, "LocId", true);
            // Cast from an int, so the number follows EnumItemType order; for example, 5 is
            // ResourcesGold. These keys are spelled differently from ItemBaseData's keys.
            ItemType = (EnumItemType)Utils.Get<int>(data, "ItemType", true);
            Quantity = Utils.Get<int>(data, "Quantity", true);
            BaseID = Utils.Get<int>(data, "BaseID", true);
            IsHidden = Utils.Get<bool>(data, "IsHidden", true);
        }
    }
}
