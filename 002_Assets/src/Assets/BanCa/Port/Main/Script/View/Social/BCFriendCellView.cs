/*
 * Fills one friend row from FriendCellData for the tab being shown. The chat button appears only
 * on the Friends tab. Each BCFriendButtonView child, found even when inactive, is shown only on
 * the tab its action belongs to. Clicks go back to BCFriendView, which runs the action and reloads
 * the list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>One player of the friends popup: nick, level and the action buttons of the tab.</summary>
    public class BCFriendCellView : MonoBehaviour
    {
        public Text txtNick;
        public Text2 txtLevel;
        public Button ChatButton;

        public void SetData(FriendCellData data, EnumFriendTab tab, BCFriendView view)
        {
            name = "Friend_" + data.Nick;
            txtNick.text = data.Nick;
            txtLevel.SetTokens(data.Level.ToString());
            ChatButton.gameObject.SetActive(tab == EnumFriendTab.Friends);
            BCUtils.AddClickListener(ChatButton, "Friend Chat", () => view.Chat.Open(data));
            foreach (var button in GetComponentsInChildren<BCFriendButtonView>(true))
            {
                var action = button.Action;
                button.gameObject.SetActive(tab == TabOf(action));
                // SendGift depends on CanSendGift and ReceiveGift on HasGift; every other action
                // stays clickable.
                button.btn.interactable = action == EnumFriendAction.SendGift ? data.CanSendGift : action != EnumFriendAction.ReceiveGift || data.HasGift;
                button.OnClickAction = b => view.DoAction(data, action);
            }
        }

        /// <summary>
        /// AcceptRequest and DenyRequest belong to Requests and SendRequest to Recommends;
        /// everything else, including both gift actions and UnFriend, falls to Friends.
        /// </summary>
        private static EnumFriendTab TabOf(EnumFriendAction action)
        {
            switch (action)
            {
                case EnumFriendAction.AcceptRequest:
                case EnumFriendAction.DenyRequest:
                    return EnumFriendTab.Requests;
                case EnumFriendAction.SendRequest:
                    return EnumFriendTab.Recommends;
                default:
                    return EnumFriendTab.Friends;
            }
        }
    }
}
