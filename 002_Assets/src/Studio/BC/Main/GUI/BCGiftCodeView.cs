using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>Uses a gift code; its reward comes as a resource update.</summary>
    public class BCGiftCodeView : BaseView
    {
        public InputField Code;

        public void OnClickOK()
        {
            BCGameController.Api.SendGiftCode(Code.text, response =>
            {
                // The reply's message is a language key; the view closes whatever the result.
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(response.Get<string>("message")));
                Close();
            });
        }
    }
}
