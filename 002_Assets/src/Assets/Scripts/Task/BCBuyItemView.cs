using System;

namespace Studio.BC
{
    public partial class BCBuyItemView : BaseView
    {
        public Action<int> OnClickOKAction;

        public void SetData(ShopItemData item, string title)
        {
            throw new NotImplementedException();
        }
    }
}
