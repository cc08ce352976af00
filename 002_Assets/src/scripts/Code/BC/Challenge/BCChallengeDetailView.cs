/*
 * Shows one challenge's details in three tabbed panels: rewards, info and leaderboard. SetData
 * stores the challenge and opens the first tab, and each tab click hides all panels and fills only
 * the one for the tab's type. The leaderboard is fetched through BCChallengeController at most
 * once per challenge, tracked by the challenge's IsUpdatedLeaderboard flag, and the parsed rows
 * are cached for later clicks.
 */
using System.Collections.Generic;
using Studio;
using Studio.BC;
using UnityEngine;

public class BCChallengeDetailView : BaseView
{
    public List<BCTabView> Tabs;
    public BCChallengeRewardView Reward;
    public BCChallengeInfoView Content;
    public BCChallengeLeaderboardView Leaderboard;
    public GameObject NoLeaderBoardDataText;

    private ChallengeData _data;
    private List<ChallengeLeaderboardData> _leaderBoardResult;
    
    /// <summary>
    /// Wires every tab in Tabs to OnClickTab; tabs added later get no handler.
    /// </summary>
    private void Awake()
    {
        foreach (var tab in Tabs)
        {
            tab.OnClickAction = OnClickTab;
        }
    }

    /// <summary>
    /// Deselects all tabs, selects the clicked one and hides every panel before filling one, so
    /// only one panel is visible at a time.
    /// </summary>
    private void OnClickTab(BCTabView tab)
    {
        NoLeaderBoardDataText.SetActive(false);
        foreach (var t in Tabs)
        {
            t.EnableSelected(false);
        }
        tab.EnableSelected(true);
        Hide();
        
        switch (tab.Type)
        {
            case EnumFeature.ChallengeReward:
                Reward.SetData(_data);
                break;
            case EnumFeature.ChallengeContent:
                Content.SetData(_data);
                break;
            case EnumFeature.ChallengeLeaderboard:
                if(!_data.IsUpdatedLeaderboard)
                {
                    BCViewHelper.Api.ShowLoading();
                    BCChallengeController.Api.CmdGetChallengeLeaderboard(_data.Id, response => {
                        // Set when the reply arrives, so later clicks reuse _leaderBoardResult
                        // instead of asking the server again.
                        _data.IsUpdatedLeaderboard = true;

                        var items = Utils.Get<List<object>>(response, "items");
                        if(null != items && items.Count > 0) {
                            _leaderBoardResult = new List<ChallengeLeaderboardData>();
                            foreach(Dictionary<string, object> item in items) {
                                ChallengeLeaderboardData data = new ChallengeLeaderboardData(item);
                                _leaderBoardResult.Add(data);
                            }

                            Leaderboard.SetData(_leaderBoardResult);
                        } else {
                            // A missing or empty items list clears the cache, and the no-data text
                            // is shown instead.
                            _leaderBoardResult = null;
                            NoLeaderBoardDataText.SetActive(true);
                        }
                        BCViewHelper.Api.HideLoading();
                    });   
                } else {
                    if(null != _leaderBoardResult && _leaderBoardResult.Count > 0) {
                        Leaderboard.SetData(_leaderBoardResult);
                    } else {
                        NoLeaderBoardDataText.SetActive(true);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The leaderboard flag is reset only when a different challenge object is passed, so reopening
    /// the same one keeps the cached rows. Tabs must hold at least one tab.
    /// </summary>
    public void SetData(ChallengeData data)
    {
        if (data != _data)
        {
            _data = data;
            data.IsUpdatedLeaderboard = false;
        }
        
        OnClickTab(Tabs[0]);
    }

    private void Hide()
    {
        Reward.gameObject.SetActive(false);
        Content.gameObject.SetActive(false);
        Leaderboard.gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.PopupNotify.Hide("ChallengeDetailView");
    }

    public override void OnBackFunction()
    {
        base.OnBackFunction();
        OnClickClose();
    }
}
