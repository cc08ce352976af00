/*
 * Rebuilds the ranking list from LeaderboardGroupData's raw response. Each item becomes one
 * localized text row, and the player's own rank fills MyRank.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The ranking: a row per player (rank, nick, level) and the player's own rank.</summary>
    public class BCLeaderboardView : BaseView
    {
        public Transform List;
        public Text RowPrefab;
        public Text2 MyRank;

        public void Init(LeaderboardGroupData data)
        {
            foreach (Transform row in List)
            {
                Destroy(row.gameObject);
            }
            // Each item must be a dictionary holding rank, nick and level; the rank string is used
            // both as the row's name and as the first text token.
            foreach (Dictionary<string, object> item in data.RawData.Get<List<object>>("items"))
            {
                string rank = item.Get<int>("rank").ToString();
                Text row = Instantiate(RowPrefab, List);
                row.name = "Rank_" + rank;
                row.text = LanguageManager.api.GetKey("ID_GUI_LEADERBOARD_ROW", rank, item.Get<string>("nick"), item.Get<int>("level").ToString());
                row.gameObject.SetActive(true);
            }
            MyRank.SetTokens(data.RawData.Get<int>("my_rank").ToString());
        }
    }
}
