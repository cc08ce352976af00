/*
 * Feeds a dynamic scroller with the VIP bonus table. Awake prepares the prefab and registers this
 * view as the scroller's delegate, SetData rebuilds the rows, and the scroller then pulls count,
 * size and cell views through the delegate methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TTBT.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class DailyWheelVIPView : MonoBehaviour, IDynamicScrollerDelegate
    {
        public DynamicScroller Scroller;
        public DailyWheelVIPItemView PrefabItem;
        
        private List<DailyWheelVIPBonusData> _listVIPData;

        private float _cellHeight;
        
        public int GetCellCount(DynamicScroller scroller)
        {
            return _listVIPData.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            // Every row shares the prefab height measured in Awake.
            return _cellHeight;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            var cell = scroller.GetCellView(PrefabItem, dataIndex) as DailyWheelVIPItemView;
            cell.SetData(_listVIPData[dataIndex]);
            return cell;
        }

        void Awake()
        {
            _cellHeight = PrefabItem.GetComponent<RectTransform>().rect.size.y;
            // The prefab stays as an inactive template for the scroller to copy.
            PrefabItem.gameObject.SetActive(false);
            Scroller.Delegate = this;
        }
        
        public void SetData(int userVIPLevel, Dictionary<int, int> vipBonusDict)
        {
            if (_listVIPData == null)
            {
                _listVIPData = new List<DailyWheelVIPBonusData>();
            }
            else
            {
                // The list is reused; when the dictionary is null or empty it is only cleared and
                // the scroller is not reloaded.
                _listVIPData.Clear();
            }

            if (vipBonusDict != null && vipBonusDict.Count > 0)
            {
                foreach (var vipDictData in vipBonusDict)
                {
                    var isSelected = userVIPLevel == vipDictData.Key;
                    _listVIPData.Add(new DailyWheelVIPBonusData().Parse(vipDictData.Key, vipDictData.Value, isSelected));
                }
                // Rows run from the highest VIP level down, then the scroller jumps to the
                // player's row; FindIndex gives -1 when no row matches the player's level.
                _listVIPData = _listVIPData.OrderByDescending(x => x.VIP).ToList();
                Scroller.ReloadData();
                Scroller.JumpToDataIndex(_listVIPData.FindIndex(x => x.IsSelected), 0.5f);
            }
        }
    }
}
