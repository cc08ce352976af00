/*
 * Lists a challenge's rank rewards in a DynamicScroller. BCChallengeRewardView is the scroller's
 * delegate: SetData stores the challenge and reloads, and the scroller then asks for the count and
 * for cells, each filled by a BCChallengeRewardCellView from one ChallengeRewardData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TTBT.DynamicScroller;

namespace Studio.BC
{
    public class BCChallengeRewardCellView : TTBT.DynamicScroller.DynamicScrollerCellView
    {
        public Text txtRank;
        public Text txtGold;
        public Text txtMedal;

        /// <summary>
        /// The rank shows a range when RankTo exceeds RankFrom, e.g. 4 and 10 give "4-10";
        /// otherwise it shows RankFrom alone. The gold and medal ids are looked up in the data
        /// config and the first entry's quantity is shown, so each lookup must return at least one
        /// entry.
        /// </summary>
        public void SetData(ChallengeRewardData data)
        {
            string rank = (data.RankTo > data.RankFrom) ? data.RankFrom + "-" + data.RankTo : data.RankFrom.ToString();
            txtRank.text = rank;
            txtGold.text = BCCache.Api.DataConfig.GetSuiteCommonRewards(data.Gold)[0].Quantity.ToString();
            txtMedal.text = BCCache.Api.DataConfig.GetSuiteCommonRewards(data.Medal)[0].Quantity.ToString();
        }
    }

    public class BCChallengeRewardView : MonoBehaviour, IDynamicScrollerDelegate
    {
        public DynamicScroller Scroller;

        public BCChallengeRewardCellView prefabCell;
        
        private List<ChallengeRewardData> _items;
        private List<ChallengeRewardData> items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<ChallengeRewardData>();
                }
                return _items;
            }
        }
        
        private float cellSize;
        
        private ChallengeData Data;
        
        private void Awake()
        {
            // Every row gets the prefab's height, or 50 if layout reports 0.
            cellSize = prefabCell.GetComponent<RectTransform>().rect.size.y;
            if (cellSize == 0)
            {
                cellSize = 50;
            }
            prefabCell.gameObject.SetActive(false);
            Scroller.Delegate = this;
        }

        public void SetData(ChallengeData data)
        {
            Data = data;
            gameObject.SetActive(true);
            items.Clear();
            items.AddRange(data.rewards);
            Scroller.ReloadData();
        }
        
        /// <summary>
        /// The count and the cells are read from Data.rewards, so SetData must run before the
        /// scroller asks for them.
        /// </summary>
        public int GetCellCount(DynamicScroller scroller)
        {
            return Data.rewards.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            return cellSize;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            BCChallengeRewardCellView cell = scroller.GetCellView(prefabCell, dataIndex) as BCChallengeRewardCellView;
            cell.gameObject.SetActive(true);
            cell.SetData(Data.rewards[dataIndex]);
            return cell;
        }
    }
}
