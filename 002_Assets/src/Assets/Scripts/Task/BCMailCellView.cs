/*
 * Fills one mailbox row from MailItemData and routes its Read, Receive and Delete buttons back to
 * BCMailView.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>One letter of the mailbox: title, rewards, date, status and its buttons.</summary>
    public class BCMailCellView : MonoBehaviour
    {
        public Text2 Title;
        public Text Rewards;
        public Text Date;
        public Text2 Status;
        public Button ReadButton;
        public Button ReceiveButton;
        public Button DeleteButton;

        public void SetData(MailItemData data, BCMailView view)
        {
            name = "Mail_" + data.Id;
            Title.SetLocalize(data.TitleLocId, data.TitleLocParam.ToArray());
            Rewards.text = string.Join(", ", data.Rewards.Select(x => x.GetQuantityText()));
            Date.text = data.CreateDate.ToString("dd/MM/yyyy HH:mm");
            // The status enum's name becomes part of the key, so Read looks up
            // ID_GUI_MAIL_STATUS_Read.
            Status.SetLocalize("ID_GUI_MAIL_STATUS_" + data.Status);
            // Receive is clickable only for a letter that has rewards and whose rewards have not
            // been received yet.
            ReceiveButton.interactable = data.Rewards.Count > 0 && data.Status != EnumMailItemStatus.Received;
            BCUtils.AddClickListener(ReadButton, "Mail", () => view.Read(data));
            BCUtils.AddClickListener(ReceiveButton, "Mail", () => view.Receive(data));
            BCUtils.AddClickListener(DeleteButton, "Mail", () => view.Delete(data));
        }
    }
}
