// Stand-in for the TTBT.DynamicScroller list library: the base of every cell view a scroller shows.
using UnityEngine;

namespace TTBT.DynamicScroller
{
    public class DynamicScrollerCellView : MonoBehaviour
    {
        /// <summary>The index of the data this cell shows.</summary>
        public int dataIndex;
    }
}
