/*
 * A popup that lets the player jump into a challenge or a tournament. SetData records the id,
 * tournament type and registration flag, picks the description and button text, and while in
 * tournament state marks the tournament as joined. OnClickEnter takes one of three paths: entering
 * a tournament, leaving a running tournament battle for a challenge, or entering a challenge from
 * elsewhere. In each path a running battle is quit first, and the popup closes only after the
 * controller's Enter callback fires.
 */
using Studio;
using Studio.BC;
using UnityEngine;

public class BCChallengeNotifyView : BaseView
{
    /// <summary>
    /// Id of the challenge or tournament to enter.
    /// </summary>
    private int _challengeId = 0;
    /// <summary>
    /// A value above 0 means the popup is for a tournament.
    /// </summary>
    private int _tournamentType = 0;
    /// <summary>
    /// False means the player is not yet registered, so entering leads to the challenge list
    /// instead of straight into the battle.
    /// </summary>
    private bool _isRegister = true;
    
    public Text2 EnterButton;
    public Text2 DescText;
    
    public void OnClickClose()
    {
        BCViewHelper.Api.PopupNotify.Hide("ChallengeNotifyView");
    }
    
    public override void OnBackFunction()
    {
        base.OnBackFunction();
        OnClickClose();
    }

    /// <summary>
    /// A type above 0 selects the tournament text. Otherwise registered players get the challenge
    /// text, and unregistered ones get the register text and the register button key.
    /// </summary>
    public void SetData(int challengeId, int type = 0, bool isRegister = true)
    {
        _isRegister = isRegister;
        _challengeId = challengeId;
        _tournamentType = type;

        EnterButton.SetLocalize("ID_GUI_ENTER_NOW");
        if (type > 0)
        {
            DescText.SetLocalize("ID_MESSAGE_TOURNAMENT_NOTIFY_DESC");
        }
        else
        {
            if (isRegister)
            {
                DescText.SetLocalize("ID_MESSAGE_CHALLENGE_NOTIFY_DESC");
            }
            else
            {
                DescText.SetLocalize("ID_MESSAGE_CHALLENGE_REGISTER_NOTIFY_DESC");
                EnterButton.SetLocalize("ID_GUI_REGISTER_NOW");
            }
        }

        // In tournament state the join is recorded on the tournament controller, and its view's
        // join button is switched to Joined when that view exists.
        if (BCConfig.Api.TournamentGameState())
        {
            if (BCTournamentController.Api != null)
            {
                BCTournamentController.Api.SetJoinTournament(_challengeId, _tournamentType);
                if (BCTournamentController.Api.TournamentViewController != null)
                {
                    BCTournamentController.Api.TournamentViewController.ChangeJoinButtonState(EnumTournamentJoinType.Joined);
                }
            }
        }
    }

    public void OnClickEnter()
    {
        // Tournament path: connect through the tournament controller, quit any running battle
        // through GameBattleData.QuitBattle, then reset the views and enter the tournament. If a
        // battle exists but no quit action is set, an error message is shown instead.
        if (_tournamentType > 0)
        {
            if (BCConfig.Api.DemoGameState())
            {
                BCViewHelper.Api.ShowBattleDemo(false);
            }
           
            BCTournamentController.Api.Enter(() =>
            {
                OnClickClose();
                BCViewHelper.Api.ShowLoading();
                if (BCBattleController.Api != null)
                {
                    if (BCConfig.Api.GameBattleData.QuitBattle != null)
                    {
                        BCConfig.Api.GameBattleData.QuitBattle.Invoke(() =>
                        {
                            BCViewHelper.Api.Reset();
                            BCTournamentController.Api.CmdEnterTournament(_challengeId, _tournamentType);
                        });
                    }
                    else
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                    }
                }
                else
                {
                    BCViewHelper.Api.Reset();
                    BCTournamentController.Api.CmdEnterTournament(_challengeId, _tournamentType);
                }
            });
        }
        else if (BCConfig.Api.TournamentGameState())
        {
            // Already in tournament state: the tournament battle is quit first, then the challenge
            // server is connected before entering or registering.
            BCTournamentController.Api.QuitBattleTournament(() =>
            {
                BCChallengeController.Api.Enter(() =>
                {
                    OnClickClose();
                    BCViewHelper.Api.ShowLoading();
                    // Registered players enter the battle directly. Others go through the block
                    // check for the challenge state and then land on the challenge list to
                    // register.
                    if (_isRegister)
                    {
                        BCViewHelper.Api.Reset();
                        BCChallengeController.Api.CmdEnterChallenge(_challengeId);
                    }
                    else
                    {
                        BCConfig.Api.CheckBlockFromAllBattleAndMinigame(GAME_STATE.CHALLENGE, () =>
                        {
                            BCChallengeController.Api.Enter(() =>
                            {
                                BCChallengeController.Api.CmdGetListChallenge();
                            });
                        }, true);
                    }
                });
            });
        }
        else
        {
            // Default path: the same steps as the tournament path, but through the challenge
            // controller and with the same split on registration.
            if (BCConfig.Api.DemoGameState())
            {
                BCViewHelper.Api.ShowBattleDemo(false);
            }
            
            BCChallengeController.Api.Enter(() =>
            {
                OnClickClose();
                BCViewHelper.Api.ShowLoading();
                // A running battle must be quit through QuitBattle first, and the entry logic then
                // runs in its callback.
                if (BCBattleController.Api != null)
                {
                    if (BCConfig.Api.GameBattleData.QuitBattle != null)
                    {
                        BCConfig.Api.GameBattleData.QuitBattle.Invoke(() =>
                        {
                            if (_isRegister)
                            {
                                BCViewHelper.Api.Reset();
                                BCChallengeController.Api.CmdEnterChallenge(_challengeId);
                            }
                            else
                            {
                                BCConfig.Api.CheckBlockFromAllBattleAndMinigame(GAME_STATE.CHALLENGE, () =>
                                {
                                    BCChallengeController.Api.Enter(() =>
                                    {
                                        BCChallengeController.Api.CmdGetListChallenge();
                                    });
                                }, true);
                            }
                        });
                    }
                    else
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR"));
                    }
                }
                else
                { 
                    if (_isRegister)
                    {
                        BCViewHelper.Api.Reset();
                        BCChallengeController.Api.CmdEnterChallenge(_challengeId);
                    }
                    else
                    {
                        BCConfig.Api.CheckBlockFromAllBattleAndMinigame(GAME_STATE.CHALLENGE, () =>
                        {
                            BCChallengeController.Api.Enter(() =>
                            {
                                BCChallengeController.Api.CmdGetListChallenge();
                            });
                        }, true);
                    }
                }
            });
        }
    }
}
