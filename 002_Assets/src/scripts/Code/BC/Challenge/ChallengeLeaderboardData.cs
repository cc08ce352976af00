/*
 * Holds one row of a challenge leaderboard. The rank and battle points are read directly, and the
 * player's details come from the nested "playerBase" dictionary through PlayerBaseInfo.Parse.
 */
using System.Collections.Generic;
using Studio;
using Studio.BC;

public class ChallengeLeaderboardData
{
    public int Rank;
    public PlayerBaseInfo Player;
    public long BattlePoint;

    public ChallengeLeaderboardData(Dictionary<string, object> data)
    {
        Parse(data);
    }

    public void Parse(Dictionary<string, object> data)
    {
        Rank = Utils.Get<int>(data, "rank");
        BattlePoint = Utils.Get<long>(data, "battle_point");
        Player = new PlayerBaseInfo();
        Player.Parse(Utils.Get<Dictionary<string, object>>(data, "playerBase"));
    }
}
