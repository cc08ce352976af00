// Stand-in for the TTBT.DynamicScroller list library: a list that asks its delegate for the count and builds every cell through it,
// parenting each under the scroller (no recycling: every cell stays built until the next ReloadData).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TTBT.DynamicScroller
{
    public class DynamicScroller : MonoBehaviour
    {
        public IDynamicScrollerDelegate Delegate;
        /// <summary>The data index the list was last jumped to, and whether the user may scroll it.</summary>
        public int JumpedIndex;
        public bool ScrollEnabled = true;

        readonly List<DynamicScrollerCellView> activeCells = new List<DynamicScrollerCellView>();

        public IEnumerable<DynamicScrollerCellView> ActiveCells
        {
            get { return activeCells; }
        }

        public void ReloadData(bool keepPosition = false)
        {
            foreach (var cell in activeCells)
                if (cell != null) Destroy(cell.gameObject);
            activeCells.Clear();
            if (Delegate == null) return;
            int count = Delegate.GetCellCount(this);
            for (int i = 0; i < count; i++)
            {
                var cell = Delegate.GetCellView(this, i);
                if (cell == null) continue;
                cell.dataIndex = i;
                cell.gameObject.SetActive(true);
                activeCells.Add(cell);
            }
            if (!keepPosition) JumpedIndex = 0;
        }

        /// <summary>A new active cell cloned from the prefab, under the scroller, named after its index (awake before its caller sets it up).</summary>
        public DynamicScrollerCellView GetCellView(DynamicScrollerCellView cellPrefab, int dataIndex)
        {
            var cell = Instantiate(cellPrefab, transform);
            cell.name = cellPrefab.name + "_" + dataIndex;
            cell.dataIndex = dataIndex;
            cell.gameObject.SetActive(true);
            return cell;
        }

        /// <summary>The built cell of that data index, or null.</summary>
        public DynamicScrollerCellView GetCellView(int dataIndex)
        {
            return activeCells.Find(c => c != null && c.dataIndex == dataIndex);
        }

        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, Action jumpComplete = null, float tweenTime = 0f)
        {
            JumpedIndex = dataIndex;
            if (jumpComplete != null) jumpComplete();
        }

        public void EnableScrollRect(bool enable)
        {
            ScrollEnabled = enable;
        }
    }
}
