/*
 * While enabled, the view registers itself on BCTournamentController and asks the game service for
 * tournament info, writing one localized line per item into InfoText. Disabling it clears that
 * registration. The join click first passes BCConfig's block check for the tournament state, then
 * enters the tournament, hides the loading indicator and sets the game state.
 * ChangeJoinButtonState relabels the join button from the join type's name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The tournament ("TournamentView"): each class with the state and players of its last run (web GET_TOURNAMENT_INFO), and the join
    /// button: joining enters the tournament, which waits in the lobby for its start notice.</summary>
    public class BCTournamentViewController : MonoBehaviour
    {
        public Text InfoText;
        public Text2 JoinButton;

        private void OnEnable()
        {
            BCTournamentController.Api.TournamentViewController = this;
            BCGameService.Api.GetTournamentInfo((response) =>
            {
                List<string> lines = new List<string>();
                foreach (Dictionary<string, object> item in Utils.Get<List<object>>(response, "items"))
                {
                    // Each line fills ID_GUI_TOURNAMENT_CLASS with the type number, the localized
                    // state text and the player count; e.g. state 1 looks up
                    // ID_GUI_CHALLENGE_STATE_1.
                    lines.Add(LanguageManager.api.GetKey("ID_GUI_TOURNAMENT_CLASS", Utils.Get<int>(item, "type").ToString(),
                        LanguageManager.api.GetKey("ID_GUI_CHALLENGE_STATE_" + Utils.Get<int>(item, "state")), Utils.Get<int>(item, "total_player").ToString()));
                }
                InfoText.text = string.Join("\n", lines);
            });
        }

        private void OnDisable()
        {
            BCTournamentController.Api.TournamentViewController = null;
        }

        public void OnClickJoin()
        {
            BCConfig.Api.CheckBlockFromAllBattleAndMinigame(GAME_STATE.TOURNAMENT, () =>
            {
                BCTournamentController.Api.Enter(() =>
                {
                    BCViewHelper.Api.HideLoading();
                    BCConfig.Api.GameState = GAME_STATE.TOURNAMENT;
                });
            }, true);
        }

        public void ChangeJoinButtonState(EnumTournamentJoinType joinType)
        {
            // e.g. Joined gives the key ID_GUI_TOURNAMENT_JOINED.
            JoinButton.SetLocalize("ID_GUI_TOURNAMENT_" + joinType.ToString().ToUpper());
        }

        public void OnClickClose()
        {
            BCViewHelper.Api.Popup.Hide("TournamentView");
        }
    }
}
