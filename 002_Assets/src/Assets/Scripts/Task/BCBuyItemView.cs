/*
 * Asks how many of a shop item to buy. The field starts at 1. OK closes the popup and passes a
 * valid quantity to whoever set OnClickOKAction.
 */
using System;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>Buys a quantity of a shop item: OK hands the quantity to OnClickOKAction.</summary>
    public class BCBuyItemView : BaseView
    {
        public Action<int> OnClickOKAction;
        public Text Title;
        public Text ItemName;
        public InputField Quantity;

        public void SetData(ShopItemData item, string title)
        {
            Title.text = title;
            ItemName.text = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + item.LocId);
            Quantity.text = "1";
        }

        public void OnClickOK()
        {
            int quantity = Quantity.text.ToInt();
            // A quantity below 1 keeps the popup open and calls nothing.
            if (quantity < 1) return;
            // The popup closes before the callback runs, so the callback can open another view.
            Close();
            if (OnClickOKAction != null)
            {
                OnClickOKAction(quantity);
            }
        }
    }
}
