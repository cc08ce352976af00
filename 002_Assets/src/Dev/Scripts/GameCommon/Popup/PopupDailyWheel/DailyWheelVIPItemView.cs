/*
 * Scroller cell for one VIP bonus row, printing the level and the percentage with a % sign, and
 * showing the selection marker only on the player's own level.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Studio.BC
{
    public class DailyWheelVIPItemView : TTBT.DynamicScroller.DynamicScrollerCellView
    {
        public Text2 VIPTxt;
        public Text2 PercentTxt;
        public GameObject IsSelectedObject;

        public void SetData(DailyWheelVIPBonusData data)
        {
            VIPTxt.text = data.VIP.ToString();
            PercentTxt.text = data.BonusPercent + "%";
            IsSelectedObject.SetActive(data.IsSelected);
        }
    }
}
