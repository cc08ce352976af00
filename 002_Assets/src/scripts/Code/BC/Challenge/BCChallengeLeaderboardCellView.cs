/*
 * Fills one leaderboard row from a ChallengeLeaderboardData: rank, player nickname, avatar, VIP
 * level and battle points.
 */
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using TTBT.DynamicScroller;
using Text = UnityEngine.UI.Text;

public class BCChallengeLeaderboardCellView : DynamicScrollerCellView
{
    public Text txtRank;
    public BCAvatarView avatarView;
    public Text txtName;
    public Text txtVip;
    public Text txtAchievement;

    public void SetData(ChallengeLeaderboardData data)
    {
        txtRank.text = data.Rank.ToString();
        txtName.text = data.Player.Nick;
        avatarView.SetData(data.Player);
        txtVip.text = data.Player.VIPLevel.ToString();
        txtAchievement.text = data.BattlePoint.ToString();
    }
}
