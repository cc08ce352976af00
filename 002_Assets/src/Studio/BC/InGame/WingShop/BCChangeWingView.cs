/*
 * Lists every configured wing in a scroller and lets the player switch wings. OnEnable reloads the
 * list, finds the player's active wing and jumps to it. The class is its own scroller delegate,
 * and it builds each row with lock and in-use state read from the player's info. A row click is
 * passed to the battle config's SendChangeWing, and ChangeActiveWing moves the marker and stores
 * the new ID.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TTBT.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCChangeWingView : MonoBehaviour, IDynamicScrollerDelegate
    {
        public DynamicScroller Scroller;
        public BCChangeWingCellView PrefabWing;
        public Button CloseButton;

        private float cellSize;
        private int ActiveWing;
        
        #region ScrollerDelegate

        private List<WingKindInfo> _items;

        private List<WingKindInfo> Items
        {
            get
            {
                if (_items == null)     
                {
                    _items = new List<WingKindInfo>();
                }

                return _items;
            }
        }

        private bool isFirstClick;

        private int selectedIndex;

        private void Awake()
        {
            cellSize = PrefabWing.GetComponent<RectTransform>().rect.size.y;
            // Falls back to 80 when the prefab reports no height, so the scroller never gets
            // zero-sized cells.
            if (cellSize == 0)
            {
                cellSize = 80;
            }
            PrefabWing.gameObject.SetActive(false);
            Scroller.Delegate = this;
        }

        private void OnEnable()
        {
            isFirstClick = false;
            ActiveWing = BCModel.Api.Player.InfoBase.Active_Wing;
            Items.Clear();
            Items.AddRange(BCCache.Api.DataConfig.Skins.Wings.Values);
            // FindIndex gives -1 when the active wing is missing from the list, and in that case
            // no jump is made.
            selectedIndex = Items.FindIndex(x => x.ID == ActiveWing);
            Scroller.ReloadData();
            if (selectedIndex >= 0)
            {
                Scroller.JumpToDataIndex(selectedIndex,0.5f, null, 0.5f);
            }
            BCUtils.AddClickListener(CloseButton, GetType().Name, OnCloseButtonClick);
        }

        public int GetCellCount(DynamicScroller scroller)
        {
            return Items.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            return cellSize;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            var cell = scroller.GetCellView(PrefabWing, dataIndex) as BCChangeWingCellView;
            cell.gameObject.SetActive(true);
            var isActive = BCModel.Api.Player.InfoBase.WingActiveList.ContainsKey(Items[dataIndex].ID);
            bool isUsed = ActiveWing == Items[dataIndex].ID;
            cell.SetData(Items[dataIndex], isActive, isUsed);
            cell.OnClickAction = OnClickWing;
            cell.ActiveWing(selectedIndex == dataIndex);
            // While isFirstClick is false, building the selected wing's row fires that row's
            // click, which sends the wing through OnClickWing.
            if (!isFirstClick && selectedIndex == dataIndex)
            {
                cell.OnClickMe();
            }
            
            return cell;
        }
        #endregion

        #region public

        public void ChangeActiveWing(int id)
        {
            // Uses the wing ID minus one as the scroller index, so wing 3 is index 2. This only
            // works if config order matches consecutive IDs from 1.
            var oldCell = Scroller.GetCellView(ActiveWing - 1) as BCChangeWingCellView;
            if (oldCell != null) oldCell.ActiveWing(false);
            ActiveWing = id;

            selectedIndex = Items.FindIndex(x => x.ID == ActiveWing);
            BCModel.Api.Player.InfoBase.Active_Wing = id;
            var newCell = Scroller.GetCellView(ActiveWing - 1) as BCChangeWingCellView;
            newCell.ActiveWing(true);
        }

        #endregion

        #region UI
        
        private void OnClickWing(BCChangeWingCellView view)
        {
            // Without a SendChangeWing handler, the request cannot be sent and an error message
            // box is shown instead.
            if (BCConfig.Api.GameBattleData.SendChangeWing != null)
            {
                BCConfig.Api.GameBattleData.SendChangeWing(view.WingData.ID);
            }
            else
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"), null);
            }
        }

        public void OnCloseButtonClick()
        {
            BCViewHelper.Api.Popup.Hide("ChangeWingView");
        }

        #endregion
    }
}
