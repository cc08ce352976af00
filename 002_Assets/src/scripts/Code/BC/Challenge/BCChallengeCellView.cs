/*
 * SetData stores the challenge, fills the texts and shows either Register or Enter depending on
 * the registration state. The click handlers read _data when they run, so a reused cell always
 * acts on the challenge it was last given. Register asks the controller to register, and when it
 * succeeds it reloads the whole list so the new state shows. Enter resets the views and then asks
 * the controller to enter the challenge.
 */
using TTBT.DynamicScroller;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>One challenge of the list: its name, state and players; detail, register, or enter once registered.</summary>
    public class BCChallengeCellView : DynamicScrollerCellView
    {
        public Text2 txtName;
        public Text2 txtState;
        public Text txtPlayer;
        public Button DetailButton;
        public Button RegisterButton;
        public Button EnterButton;

        private ChallengeData _data;

        public void SetData(ChallengeData data)
        {
            _data = data;
            txtName.SetLocalize("ID_GUI_CHALLENGE_DESC_" + data.LocId);
            txtState.SetLocalize("ID_GUI_CHALLENGE_STATE_" + data.State);
            txtPlayer.text = data.TotalPlayer.ToString();
            // Only one of these two buttons is visible at a time: Register before the player has
            // registered, Enter after.
            RegisterButton.gameObject.SetActive(!data.IsRegister);
            EnterButton.gameObject.SetActive(data.IsRegister);
            DetailButton.AddClickListener("Challenge", OnClickDetail);
            RegisterButton.AddClickListener("Challenge", OnClickRegister);
            EnterButton.AddClickListener("Challenge", OnClickEnter);
        }

        private void OnClickDetail()
        {
            BCViewHelper.Api.PopupNotify.Show("ChallengeDetailView", (go) =>
            {
                go.GetComponent<BCChallengeDetailView>().SetData(_data);
            });
        }

        private void OnClickRegister()
        {
            BCChallengeController.Api.CmdRegisterChallenge(_data.Id, (response) =>
            {
                // An ec of 0 means the registration succeeded. A missing ec also reads as 0. Any
                // other code leaves the list as it is.
                if (Utils.Get<int>(response, "ec") == 0)
                {
                    BCChallengeController.Api.CmdGetListChallenge();
                }
            });
        }

        private void OnClickEnter()
        {
            // The views are reset before the controller enters the challenge.
            BCViewHelper.Api.Reset();
            BCChallengeController.Api.CmdEnterChallenge(_data);
        }
    }
}
