using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The preview of a reward suite: its items, one per line.</summary>
    public class BCSuiteRewardView : BaseView
    {
        public Text Items;

        /// <summary>
        /// Each item gives one line of quantity text; an empty list leaves the text empty.
        /// </summary>
        public void SetData(List<ItemData> items)
        {
            Items.text = string.Join("\n", items.Select(x => x.GetQuantityText()));
        }
    }
}
