/*
 * Shows a list of reward items in a DynamicScroller as its delegate. SetData replaces the list and
 * reloads the scroller, which then asks for the count, a size per cell and a bound BCItemView for
 * each index.
 */
using System.Collections.Generic;
using Studio.BC;
using TTBT.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

public class BCWeeklyRewardView : MonoBehaviour, IDynamicScrollerDelegate
{
    public DynamicScroller Scroller;
    public BCItemView PrefabItem;

    private float _cellWidth;

    public List<ItemData> ListRewardData
    {
        get
        {
            if (_listRewardData == null)
                _listRewardData = new List<ItemData>();
            return _listRewardData;
        }
    }

    private List<ItemData> _listRewardData;

    public int GetCellCount(DynamicScroller scroller)
    {
        return ListRewardData.Count;
    }

    public float GetCellSize(DynamicScroller scroller, int dataIndex)
    {
        return _cellWidth;
    }

    public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
    {
        var item = scroller.GetCellView(PrefabItem, dataIndex) as BCItemView;
        // Recycled cells are bound again with the item at this index each time they are requested.
        item.SetData(true, ListRewardData[dataIndex], true, false, true);
        return item;
    }

    private void Awake()
    {
        // Every cell's size is taken from the prefab rect's size.y; the prefab is then hidden so
        // it acts only as a template.
        _cellWidth = PrefabItem.GetComponent<RectTransform>().rect.size.y;
        PrefabItem.gameObject.SetActive(false);
        Scroller.Delegate = this;
    }

    public void SetData(List<ItemData> data)
    {
        // The passed list's references are copied into this view's own list, so later changes to
        // that list itself do not change what is shown.
        ListRewardData.Clear();
        ListRewardData.AddRange(data);
        Scroller.ReloadData();
    }
}
