/*
 * Lists the player's consumables in the shared item list, and each cell's button asks the game
 * service to use one unit of that item. The view subscribes to inventory updates only while
 * enabled and reloads the scroller on each update. It unsubscribes on disable so that a hidden
 * view is not refreshed.
 */
using TTBT.DynamicScroller;

namespace Studio.BC
{
    /// <summary>The inventory popup ("InventoryView"): the player's consumables, each used one at a time (USE_CONSUMABLE_ITEM); it follows UPDATE_INVENTORY.</summary>
    public class BCInventoryView : BCItemListView
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            BCGameController.Api.OnUpdateInventory += OnUpdateInventory;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            BCGameController.Api.OnUpdateInventory -= OnUpdateInventory;
        }

        private void OnUpdateInventory()
        {
            Scroller.ReloadData();
        }

        public override int GetCellCount(DynamicScroller scroller)
        {
            return BCModel.Api.Player.Inventory.ListConsumable.Count;
        }

        protected override void SetCell(BCItemCellView cell, int dataIndex)
        {
            var item = BCModel.Api.Player.Inventory.ListConsumable[dataIndex];
            cell.SetData("ID_GUI_ITEM_NAME_" + item.Id, item.Quantity, () => BCGameService.Api.InventoryUseItem(item.Id, 1, item.ItemType, null));
        }
    }
}
