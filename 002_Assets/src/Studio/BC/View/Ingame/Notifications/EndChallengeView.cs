/*
 * Popup announcing the end of a challenge, with the gold won and the rank. Both the close button
 * and the accept button run the same optional callback and then close the view. The buttons are
 * wired in OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Studio.BC
{
    public class EndChallengeView : BaseView
    {
        public Text EndChallengeText;
        public Button CloseButton;
        public Button AcceptButton;
        private Action OnAcceptComplete;

        protected override void OnEnable()
        {
            base.OnEnable();

            BCUtils.AddClickListener(CloseButton, GetType().Name, OnCloseButtonClick);
            BCUtils.AddClickListener(AcceptButton, GetType().Name, OnAcceptButtonClick);
        }

        public void InitEndChallengeView(long battleGold,int rank, Action onAcceptComplete)
        { 
            // The localized template is formatted with the money-formatted gold as its first
            // argument and the rank as its second.
            EndChallengeText.text = string.Format(LanguageManager.api.GetKey("ID_GUI_CHALLENGE_END"), Utils.ToMoneyFormat(battleGold), rank.ToString());

            // Stored so that either button can run it exactly as given. It may be null.
            OnAcceptComplete = onAcceptComplete;

            gameObject.SetActive(true);
        }

        public void OnCloseButtonClick()
        {
            if (OnAcceptComplete != null)
                OnAcceptComplete();
            Close(false, false);
        }
        public void OnAcceptButtonClick()
        {
            if (OnAcceptComplete != null)
                OnAcceptComplete();
            Close(false, false);

        }
     }
}
