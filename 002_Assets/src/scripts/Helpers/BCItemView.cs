using System;
using UnityEngine.UI;

namespace Studio.BC
{
    public partial class BCItemView : TTBT.DynamicScroller.DynamicScrollerCellView
    {
        public BCDynamicImage Item;
        public Image Border;
        public bool IsAllowClick;
        public ItemData Data;

        public void SetData(bool isShowQuantity, ItemData data, bool isShowBorder, bool isShowName, bool isShowEffect)
        {
            throw new NotImplementedException();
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
