/*
 * Shows another player's popup. Nick, level and VIP come from the server's answer, while gold
 * comes from the seat's own info. The gift list is rebuilt on each call from my consumables with a
 * quantity above zero. Each gift button sends its item to userID, and the popup closes once the
 * answer's ec is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>Another player at the table: nick, level, VIP and gold, and my consumables to send them as a gift (each a copy of GiftButton; a refusal shows as every server error does).</summary>
    public class OtherUserInfoView : MonoBehaviour
    {
        public Text NickText;
        public Text LevelText;
        public Text VipText;
        public Text GoldText;
        public Transform GiftList;
        public Button GiftButton;
        public Button CloseButton;

        public void InitUserInfo(int userID, UserInDeskInfo userInfo, Dictionary<string, object> dataResponse)
        {
            NickText.text = Utils.Get<string>(dataResponse, "nick");
            LevelText.text = Utils.Get<int>(dataResponse, "level").ToString();
            VipText.text = Utils.Get<int>(dataResponse, "vip").ToString();
            GoldText.text = userInfo.Gold.ToMoneyFormat();
            CloseButton.AddClickListener(GetType().Name, Close);
            // Old buttons are cleared first, so reopening the popup does not list the gifts twice.
            Utils.ClearAllChild(GiftList);
            foreach (ConsumableItemData item in BCModel.Api.Player.Inventory.ListConsumable.FindAll(x => x.Quantity > 0))
            {
                // The ID is captured per button, so each click sends its own item.
                int itemId = item.Id;
                Button gift = Instantiate(GiftButton, GiftList);
                gift.name = "Gift_" + itemId;
                gift.gameObject.SetActive(true);
                gift.GetComponentInChildren<Text>().text = item.GetName();
                gift.AddClickListener(GetType().Name, () => BCGameService.Api.SendOtherUserGift(data =>
                {
                    // A non-zero ec keeps the popup open.
                    if (Utils.Get<int>(data, "ec") == 0)
                    {
                        Close();
                    }
                }, userID, itemId));
            }
        }

        private void Close()
        {
            BCViewHelper.Api.Popup.Hide("OtherUserInfo");
        }
    }
}
