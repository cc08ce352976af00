/*
 * Feeds leaderboard rows to a DynamicScroller as its delegate. SetData copies the rows into an
 * internal list and reloads, and the scroller then asks for the count, a fixed cell height and a
 * filled cell for each index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TTBT.DynamicScroller;

public class BCChallengeLeaderboardView : MonoBehaviour, IDynamicScrollerDelegate
{
    public DynamicScroller Scroller;

    public BCChallengeLeaderboardCellView prefabCell;
    
    private List<ChallengeLeaderboardData> _items;
    private List<ChallengeLeaderboardData> items
    {
        get
        {
            if (_items == null)
            {
                _items = new List<ChallengeLeaderboardData>();
            }
            return _items;
        }
    }
    
    private float cellSize;

    private void Awake()
    {
        // Every row uses the prefab's height; if layout reports 0, the height falls back to 80.
        cellSize = prefabCell.GetComponent<RectTransform>().rect.size.y;
        if (cellSize == 0)
        {
            cellSize = 80;
        }
        // The prefab serves only as the scroller's template and stays hidden.
        prefabCell.gameObject.SetActive(false);
        Scroller.Delegate = this;
    }

    public void Reload()
    {
        gameObject.SetActive(true);
        Scroller.ReloadData();
    }
    
    /// <summary>
    /// Replaces all previous rows with data, which must not be null.
    /// </summary>
    public void SetData(List<ChallengeLeaderboardData> data)
    {
        gameObject.SetActive(true);
        items.Clear();
        items.AddRange(data);
        Scroller.ReloadData();
    }
    
    public int GetCellCount(DynamicScroller scroller)
    {
        return items.Count;
    }

    public float GetCellSize(DynamicScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
    {
        BCChallengeLeaderboardCellView cell = scroller.GetCellView(prefabCell, dataIndex) as BCChallengeLeaderboardCellView;
        cell.gameObject.SetActive(true);
        cell.SetData(items[dataIndex]);
        return cell;
    }
}
