/*
 * Feeds the challenge list to a DynamicScroller, acting as the scroller's delegate for the cell
 * count, the cell height and each cell. Awake measures the prefab's cell height and registers the
 * delegate. Each SetData call replaces the data and reloads the scroller. Closing the list, either
 * with its button or with back, calls Leave on the challenge controller.
 */
using TTBT.DynamicScroller;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The challenge list ("ChallengeView"): one cell per challenge the server lists; closing it leaves the challenge server.</summary>
    public class BCChallengeView : BaseView, IDynamicScrollerDelegate
    {
        public DynamicScroller Scroller;
        public BCChallengeCellView prefabCell;

        private ChallengeActiveData _data;
        private float cellSize;

        protected override void Awake()
        {
            base.Awake();
            // The height comes from the prefab's rect. A rect of 0 falls back to 80 so the
            // scroller never gets zero-height cells.
            cellSize = prefabCell.GetComponent<RectTransform>().rect.size.y;
            if (cellSize == 0)
            {
                cellSize = 80;
            }
            // The prefab is hidden so the template itself never shows inside the list.
            prefabCell.gameObject.SetActive(false);
            Scroller.Delegate = this;
        }

        public void SetData(ChallengeActiveData data)
        {
            _data = data;
            Scroller.ReloadData();
        }

        public int GetCellCount(DynamicScroller scroller)
        {
            // SetData must have been called before the scroller asks for a count, because _data
            // starts out null.
            return _data.Challenges.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            return cellSize;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            // The scroller creates or reuses a cell from the prefab, and SetData then fills it for
            // this index.
            BCChallengeCellView cell = scroller.GetCellView(prefabCell, dataIndex) as BCChallengeCellView;
            cell.SetData(_data.Challenges[dataIndex]);
            return cell;
        }

        public void OnClickClose()
        {
            BCChallengeController.Api.Leave();
        }

        public override void OnBackFunction()
        {
            // The back key behaves exactly like the close button.
            OnClickClose();
        }
    }
}
