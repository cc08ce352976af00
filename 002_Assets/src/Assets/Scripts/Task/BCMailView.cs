/*
 * Shows the mailbox as rows of BCMailCellView. The list is set by SetData, grown by new-mail
 * pushes from BCGameController while the view is enabled, and replaced with the server's answer
 * after every read, receive or delete command. _mails always holds the list the rows were last
 * drawn from.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The mailbox: a row per letter; reading a letter shows its text; each mail command answers the mailbox as it now is.</summary>
    public class BCMailView : BaseView
    {
        public Transform List;
        public BCMailCellView MailPrefab;
        public Text2 Desc;

        /// <summary>
        /// The letters currently shown; pushes append to this list and Show redraws from it.
        /// </summary>
        private List<MailItemData> _mails = new List<MailItemData>();

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribing here and unsubscribing in OnDisable means a hidden view gets no pushes
            // and the handler is never added twice.
            BCGameController.Api.OnUpdateNewMail += OnUpdateNewMail;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            BCGameController.Api.OnUpdateNewMail -= OnUpdateNewMail;
        }

        public void SetData(List<MailItemData> mailItems, Vector3 playerInfoPos)
        {
            // The copy keeps the AddRange calls in OnUpdateNewMail from changing the caller's
            // list.
            Show(new List<MailItemData>(mailItems));
        }

        private void Show(List<MailItemData> mails)
        {
            _mails = mails;
            foreach (Transform row in List)
            {
                Destroy(row.gameObject);
            }
            foreach (var mail in mails)
            {
                BCMailCellView cell = Instantiate(MailPrefab, List);
                cell.SetData(mail, this);
                cell.gameObject.SetActive(true);
            }
        }

        private void OnUpdateNewMail(List<MailItemData> mails)
        {
            // New letters go to the end of the list.
            _mails.AddRange(mails);
            Show(_mails);
        }

        private void OnMailbox(Dictionary<string, object> response)
        {
            // A nonzero ec leaves the rows exactly as they were.
            if (response.Get<int>("ec") != 0) return;
            var mails = new List<MailItemData>();
            foreach (Dictionary<string, object> item in response.Get<List<object>>("mails"))
            {
                mails.Add(new MailItemData(item));
            }
            Show(mails);
        }

        public void Read(MailItemData mail)
        {
            // The letter's text appears at once; the list is refreshed only when the server
            // answers.
            Desc.SetLocalize(mail.DescLocId, mail.DescLocParam.ToArray());
            BCGameService.Api.MailRead(mail.Id, OnMailbox);
        }

        public void Receive(MailItemData mail)
        {
            BCGameService.Api.MailReceive(mail.Id, OnMailbox);
        }

        public void Delete(MailItemData mail)
        {
            BCGameService.Api.MailDelete(mail.Id, OnMailbox);
        }

        public void OnClickReadAll()
        {
            BCGameService.Api.MailReadAll(OnMailbox);
        }

        public void OnClickReceiveAll()
        {
            BCGameService.Api.MailReceiveAll(OnMailbox);
        }

        public void OnClickDeleteAll()
        {
            BCGameService.Api.MailDeleteAll(OnMailbox);
        }
    }
}
