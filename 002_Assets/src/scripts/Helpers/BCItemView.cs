using System;
using UnityEngine.UI;

namespace Studio.BC
{
    public partial class BCItemView : TTBT.DynamicScroller.DynamicScrollerCellView
    {
        public BCDynamicImage Item;
        public Image Border;
        public Text Quantity;
        public bool IsAllowClick;
        public ItemData Data;

        /// <summary>The item's image, its border and quantity as asked (the view has no name or effect to show).</summary>
        public void SetData(bool isShowQuantity, ItemData data, bool isShowBorder, bool isShowName, bool isShowEffect)
        {
            Data = data;
            Item.SetImage(data.Asset);
            Border.enabled = isShowBorder;
            Quantity.text = isShowQuantity ? "x" + data.Quantity : string.Empty;
        }

        public void SetData(string asset)
        {
            throw new NotImplementedException();
        }

        public void SetItemQuantity(int quantity)
        {
            throw new NotImplementedException();
        }

        public void ChangeItemImageType(EnumDynamicImageType type)
        {
            Item.Type = type;
        }
    }
}
