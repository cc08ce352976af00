// Stand-in for the TTBT.DynamicScroller list library: a scrolling list that builds its cells through its delegate (cell creation comes later).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TTBT.DynamicScroller
{
    public class DynamicScroller : MonoBehaviour
    {
        public IDynamicScrollerDelegate Delegate;

        readonly List<DynamicScrollerCellView> activeCells = new List<DynamicScrollerCellView>();

        public IEnumerable<DynamicScrollerCellView> ActiveCells
        {
            get { return activeCells; }
        }

        public void ReloadData(bool keepPosition = false)
        {
            throw new NotImplementedException();
        }

        public DynamicScrollerCellView GetCellView(DynamicScrollerCellView cellPrefab, int dataIndex)
        {
            throw new NotImplementedException();
        }

        public DynamicScrollerCellView GetCellView(int dataIndex)
        {
            throw new NotImplementedException();
        }

        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, Action jumpComplete = null, float tweenTime = 0f)
        {
            throw new NotImplementedException();
        }

        public void EnableScrollRect(bool enable)
        {
            throw new NotImplementedException();
        }
    }
}
