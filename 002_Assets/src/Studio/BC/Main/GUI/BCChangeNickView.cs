/*
 * Sends the typed nick to the server; on "ec" 0 it stores the nick, refreshes the resource
 * displays and closes.
 */
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>Changes the nick with a change-nick card.</summary>
    public class BCChangeNickView : BaseView
    {
        public InputField Nick;

        public void OnClickOK()
        {
            BCGameService.Api.ChangeUserNick(Nick.text, response =>
            {
                if (response.Get<int>("ec") != 0) return;
                // Stores the nick from the reply, not Nick.text.
                BCModel.Api.Player.InfoBase.Nick = response.Get<string>("nick");
                BCGameController.Api.OnUpdateUserResources();
                Close();
            });
        }
    }
}
