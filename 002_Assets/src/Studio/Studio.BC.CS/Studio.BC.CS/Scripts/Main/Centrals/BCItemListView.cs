/*
 * Acts as the scroller's data source: subclasses give the cell count and fill each cell, while
 * this base class supplies one fixed row height and the cell views taken from the scroller. The
 * data reloads on every enable.
 */
using TTBT.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>A lobby popup listing items (shop, inventory), each with its name, quantity and one action button.</summary>
    public abstract class BCItemListView : BaseView, IDynamicScrollerDelegate
    {
        public DynamicScroller Scroller;
        public BCItemCellView PrefabItem;
        public Button CloseButton;

        private float _cellHeight;

        protected override void Awake()
        {
            base.Awake();
            // The height is read from the template before the template is hidden, and every row
            // uses this one value.
            _cellHeight = PrefabItem.GetComponent<RectTransform>().rect.size.y;
            // The template stays inactive; the scroller's cells are made from it.
            PrefabItem.gameObject.SetActive(false);
            Scroller.Delegate = this;
            BCUtils.AddClickListener(CloseButton, GetType().Name, () => Close());
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Scroller.ReloadData();
        }

        public abstract int GetCellCount(DynamicScroller scroller);

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            return _cellHeight;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            var cell = scroller.GetCellView(PrefabItem, dataIndex) as BCItemCellView;
            SetCell(cell, dataIndex);
            return cell;
        }

        protected abstract void SetCell(BCItemCellView cell, int dataIndex);
    }
}
