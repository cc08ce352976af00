/*
 * Item fields plus an Id and Asset. The dictionary constructor chains through an ItemBaseData
 * built from the same dictionary before reading Id and Asset, and GetName turns the type and Id
 * into a localisation key.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class ItemData
    {
        public EnumItemType ItemType;
        public int ShopId;
        public int Quantity;
        public int BaseID;
        public int Id;
        public string Asset;

        /// <summary>
        /// When an ItemData is built this way, Id and Asset stay at 0 and null.
        /// </summary>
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

        /// <summary>The name: ID_GUI_ITEM_NAME_SKILL_{Id} for a skill, ID_GUI_ITEM_NAME_{Id} for a consumable, ID_GUI_ITEM_NAME_{ItemType} for a resource.</summary>
        public string GetName()
        {
            // Any type other than SkillItem and Consumable, including None, QuestItem and Card,
            // uses the enum name, and a value with no member yields its digits.
            string key = ItemType == EnumItemType.SkillItem ? "SKILL_" + Id : ItemType == EnumItemType.Consumable ? Id.ToString() : ItemType.ToString();
            return LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + key);
        }

        /// <summary>"quantity name", e.g. "1,000 Gold".</summary>
        public string GetQuantityText()
        {
            return ((long)Quantity).ToMoneyFormat() + " " + GetName();
        }
    }
}
