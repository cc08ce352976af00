/*
 * Extends ItemData. The base constructor first reads the shared item fields from the dictionary,
 * and then this class adds PriorityOrder and SubType.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class ConsumableItemData : ItemData
    {
        public int PriorityOrder;
        public EnumItemSubType SubType;

        public ConsumableItemData(Dictionary<string, object> data) : base(data)
        {
            PriorityOrder = Utils.Get<int>(data, "PriorityOrder", true);
            SubType = (EnumItemSubType)Utils.Get<int>(data, "SubType", true);
        }
    }
}
