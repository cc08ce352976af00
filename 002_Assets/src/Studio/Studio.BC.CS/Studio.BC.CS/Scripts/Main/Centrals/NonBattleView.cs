/*
 * Builds one button per mode from a hidden template, removing the buttons of the previous call
 * first, and routes each click by its mode. The challenge mode passes BCConfig's block check,
 * enters the challenge connection and then requests the challenge list. The tournament mode opens
 * the tournament popup, and other modes do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The modes out of the normal battle ("NonBattleView"): one button per NonBattleData, whose ID is the mode's GAME_STATE.</summary>
    public class NonBattleView : MonoBehaviour
    {
        public Button ModeButton;

        private readonly List<GameObject> _modes = new List<GameObject>();

        public void SetData(List<NonBattleData> data)
        {
            // The template stays hidden; only its clones are shown.
            ModeButton.gameObject.SetActive(false);
            foreach (GameObject mode in _modes)
            {
                Destroy(mode);
            }
            _modes.Clear();
            foreach (NonBattleData item in data)
            {
                Button button = Instantiate(ModeButton, ModeButton.transform.parent);
                button.name = "Mode_" + item.ID;
                button.gameObject.SetActive(true);
                button.GetComponentInChildren<Text2>().SetLocalize("ID_GUI_NON_BATTLE_" + item.ID);
                // The data ID is cast straight to GAME_STATE, so IDs must match that enum's
                // values; the local variable gives each click handler its own mode.
                GAME_STATE mode = (GAME_STATE)item.ID;
                button.AddClickListener("NonBattle", () => OnClickMode(mode));
                _modes.Add(button.gameObject);
            }
        }

        private void OnClickMode(GAME_STATE mode)
        {
            if (mode == GAME_STATE.CHALLENGE)
            {
                BCConfig.Api.CheckBlockFromAllBattleAndMinigame(GAME_STATE.CHALLENGE, () =>
                {
                    BCChallengeController.Api.Enter(() =>
                    {
                        BCChallengeController.Api.CmdGetListChallenge();
                    });
                }, true);
            }
            else if (mode == GAME_STATE.TOURNAMENT)
            {
                BCViewHelper.Api.Popup.Show("TournamentView");
            }
        }

        public void OnClickClose()
        {
            BCViewHelper.Api.Popup.Hide("NonBattleView");
        }
    }
}
