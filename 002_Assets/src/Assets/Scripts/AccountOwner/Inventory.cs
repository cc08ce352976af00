/*
 * Keeps the player's consumable items. Parse replaces the whole list from a full snapshot, and
 * UpdateInventory then merges only the changed items into it by Id, so Parse is expected to run
 * before any update.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class Inventory
    {
        public List<ConsumableItemData> ListConsumable = new List<ConsumableItemData>();

        public void Parse(Dictionary<string, object> data)
        {
            // The list is reset first, so a snapshot without ListConsumable leaves the inventory
            // empty.
            ListConsumable = new List<ConsumableItemData>();
            var items = Utils.Get<List<object>>(data, "ListConsumable");
            if (items == null) return;
            foreach (var item in items)
            {
                ListConsumable.Add(new ConsumableItemData(item as Dictionary<string, object>));
            }
        }

        /// <summary>UPDATE_INVENTORY: the changed items of "ListConsumable" with their new quantity; an item at 0 leaves the list.</summary>
        public void UpdateInventory(Dictionary<string, object> data)
        {
            var items = Utils.Get<List<object>>(data, "ListConsumable");
            if (items == null) return;
            foreach (var item in items)
            {
                var changed = new ConsumableItemData(item as Dictionary<string, object>);
                // Every entry with the same Id is removed before adding. If id 7 arrives with
                // quantity 3 it replaces the old entry; if it arrives with 0 it just disappears.
                ListConsumable.RemoveAll(x => x.Id == changed.Id);
                if (changed.Quantity > 0)
                {
                    ListConsumable.Add(changed);
                }
            }
        }
    }
}
