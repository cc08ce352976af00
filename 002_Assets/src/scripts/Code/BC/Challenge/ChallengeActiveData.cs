/*
 * Turns the challenge list answer into the list shown in the UI. Each challenge the server names
 * is matched by ID against the cached config and updated with its live state.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class ChallengeActiveData
    {
        public Dictionary<string, object> RawData;
        public List<ChallengeData> Challenges = new List<ChallengeData>();

        /// <summary>The GET_LIST_CHALLENGE answer: each listed challenge of the config with its state, the player's registration and the number of players.</summary>
        public ChallengeActiveData(Dictionary<string, object> data)
        {
            RawData = data;
            foreach (Dictionary<string, object> item in Utils.Get<List<object>>(data, "items"))
            {
                int id = Utils.Get<int>(item, "id");
                // The config's own ChallengeData objects are updated in place and added, so the
                // new state is also visible through BCCache. Server IDs that are not in the config
                // are skipped.
                ChallengeData challenge = BCCache.Api.DataConfig.Challenges.Find(x => x.Id == id);
                if (challenge == null)
                {
                    continue;
                }
                challenge.State = Utils.Get<int>(item, "state");
                // A number such as 1 also converts to true here, through ChangeType.
                challenge.IsRegister = Utils.Get<bool>(item, "is_register");
                challenge.TotalPlayer = Utils.Get<int>(item, "total_player");
                // Reset on every refresh, so each challenge's leaderboard is fetched again.
                challenge.IsUpdatedLeaderboard = false;
                Challenges.Add(challenge);
            }
        }
    }
}
