/*
 * One list row: SetData localizes the name, shows the quantity as "x" plus the number (e.g. "x3")
 * and binds the action button to onClick.
 */
using TTBT.DynamicScroller;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCItemCellView : DynamicScrollerCellView
    {
        public Text2 Name;
        public Text Quantity;
        public Button ActionButton;

        public void SetData(string nameKey, int quantity, System.Action onClick)
        {
            Name.SetLocalize(nameKey);
            Quantity.text = "x" + quantity;
            BCUtils.AddClickListener(ActionButton, GetType().Name, onClick);
        }
    }
}
