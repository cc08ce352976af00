/*
 * Compares the new password with its confirmation before any request is made.
 */
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>Changes the account's password; the saved login keeps the new one.</summary>
    public class BCChangePasswordView : BaseView
    {
        public InputField Password;
        public InputField NewPassword;
        public InputField ConfirmPassword;

        public void OnClickOK()
        {
            if (NewPassword.text != ConfirmPassword.text)
            {
                // On a mismatch a localized message is shown, and nothing is sent.
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_PASSWORD_NOT_MATCH"));
                return;
            }
            // Captured before the call, so the callback saves what was sent even if the fields
            // change meanwhile.
            string password = NewPassword.text;
            BCGameService.Api.ChangePassword(Password.text, password, response =>
            {
                BCModel.Api.AccountInfo.BasePassword = password;
                BCGameController.Api.SaveLogin();
                // The reply's "message" is used as a localization key for the text shown.
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(response.Get<string>("message")));
                Close();
            });
        }
    }
}
