using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public partial class Inventory
    {
        public List<ConsumableItemData> ListConsumable = new List<ConsumableItemData>();

        public void Parse(Dictionary<string, object> data)
        {
            ListConsumable = new List<ConsumableItemData>();
            var items = Utils.Get<List<object>>(data, "ListConsumable");
            if (items == null) return;
            foreach (var item in items)
            {
                ListConsumable.Add(new ConsumableItemData(item as Dictionary<string, object>));
            }
        }

        public void UpdateInventory(Dictionary<string, object> data)
        {
            throw new NotImplementedException();
        }
    }
}
