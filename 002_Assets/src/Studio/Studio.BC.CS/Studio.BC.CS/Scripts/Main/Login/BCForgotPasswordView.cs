/*
 * Runs the forgot-password popup: the opener calls Init with the user name it already has, the
 * player adds an email, and OnClickSend asks BCGameService.ForgotPassword to act on both. A
 * successful request closes the popup and then shows a confirmation message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCForgotPasswordView : BaseView
    {
        public Text TitleText;
        public InputField UserName;
        public InputField Email;
        public Button SendButton;
        public Button CloseButton;

        public void Init(string userName)
        {
            // A null name becomes an empty field. Any other name is trimmed before it is shown.
            UserName.text = userName == null ? string.Empty : userName.Trim();
            Email.text = string.Empty;
        }

        public void OnClickSend()
        {
            string userName = UserName.text.Trim();
            string email = Email.text.Trim();
            // Both values are checked after trimming, so a field holding only spaces counts as
            // empty and no request is sent.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(email))
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_FORGOT_PASSWORD_EMPTY_FIELDS"));
                return;
            }

            // ForgotPassword shows the server's message itself when the request is refused.
            BCGameService.Api.ForgotPassword(userName, email, () =>
            {
                // This callback runs only when the request succeeds. The popup closes first, so
                // the confirmation shows on its own.
                Close();
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_FORGOT_PASSWORD_SENT"));
            });
        }

        public void OnClickClose()
        {
            Close();
        }
    }
}
