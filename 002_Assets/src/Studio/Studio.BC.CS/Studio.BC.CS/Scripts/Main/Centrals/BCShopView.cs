/*
 * Fills the shared item list from the shop config and skips hidden entries. The count and each
 * cell use the same filter, so their indexes match. A cell's button shows the loading indicator
 * and buys one unit; when ec is 0, a success text with the localized item name appears.
 */
using TTBT.DynamicScroller;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The shop popup ("ShopView"): the shown items of DataConfig.Shop, bought one at a time (BUY_SHOP_ITEM).</summary>
    public class BCShopView : BCItemListView
    {
        public override int GetCellCount(DynamicScroller scroller)
        {
            return BCCache.Api.DataConfig.Shop.FindAll(x => !x.IsHidden).Count;
        }

        protected override void SetCell(BCItemCellView cell, int dataIndex)
        {
            var item = BCCache.Api.DataConfig.Shop.FindAll(x => !x.IsHidden)[dataIndex];
            string nameKey = "ID_GUI_ITEM_NAME_" + item.LocId;
            cell.SetData(nameKey, item.Quantity, () =>
            {
                BCViewHelper.Api.ShowLoading();
                BCGameService.Api.BuyShopItem(item.Id, 1, response =>
                {
                    BCViewHelper.Api.HideLoading();
                    if (response.Get<int>("ec") == 0)
                    {
                        BCViewHelper.Api.ShowFlyText(LanguageManager.api.GetKey("ID_GUI_BUY_ITEM_SUCCESS", new string[] { LanguageManager.api.GetKey(nameKey) }), Color.white, 30, 2, 100);
                    }
                });
            });
        }
    }
}
