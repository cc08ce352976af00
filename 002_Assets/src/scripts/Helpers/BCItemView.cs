/*
 * Displays one item cell: the item's picture loaded by asset name through BCDynamicImage, an
 * optional border, and a text made from the quantity and/or the name.
 */
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCItemView : TTBT.DynamicScroller.DynamicScrollerCellView
    {
        public BCDynamicImage Item;
        public Image Border;
        public bool IsAllowClick;
        public ItemData Data;
        public Text Quantity;

        public void SetData(bool isShowQuantity, ItemData data, bool isShowBorder, bool isShowName, bool isShowEffect)
        {
            Data = data;
            Item.SetImage(data.Asset);
            Border.gameObject.SetActive(isShowBorder);
            // For example, a quantity of 1500 with the name "Gem" gives "1,500 Gem". The name
            // alone gives "Gem", because Trim drops the leading space, and neither gives "".
            Quantity.text = ((isShowQuantity ? ((long)data.Quantity).ToMoneyFormat() : "") + " " + (isShowName ? data.GetName() : "")).Trim();
        }

        public void SetData(string asset)
        {
            Item.SetImage(asset);
        }

        public void SetItemQuantity(int quantity)
        {
            Quantity.text = ((long)quantity).ToMoneyFormat();
        }

        public void ChangeItemImageType(EnumDynamicImageType type)
        {
            // Only the Type property is set here. The current image does not change.
            Item.Type = type;
        }
    }
}
