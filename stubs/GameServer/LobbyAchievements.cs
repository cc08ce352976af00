// Stand-in for the game's servers: the achievements of the profile's quest tab (progress, reward, title), computed from the player's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class LobbyService
    {
        /// <summary>Achievement id (achivement.json) → its target: 1 counts the player's level, 2 the friends.</summary>
        static readonly Dictionary<int, int> AchievementTargets = new Dictionary<int, int> { { 1, 10 }, { 2, 1 } };

        /// <summary>What AchievementItemData reads; the reward is the suite_common of the achievement's id.</summary>
        Dictionary<string, object> Achievement(Account a, JObject achievement)
        {
            var item = JsonPlain.ToDictionary(achievement);
            int id = (int)achievement["Id"];
            item["Quantity"] = AchievementTargets[id];
            item["Current"] = Math.Min(id == 1 ? a.Player.Level : Lobby(a).Friends.Count, AchievementTargets[id]);
            item["IsReceived"] = Lobby(a).ReceivedAchievements.Contains(id);
            item["SuiteCommonId"] = id;
            return item;
        }

        Dictionary<string, object> ReachedAchievement(Account a, int id)
        {
            var achievement = Config("achivement").FirstOrDefault(x => (int)x["Id"] == id);
            if (achievement == null) throw new ServerError(53, "ID_GUI_QUEST_NOT_FOUND");
            var item = Achievement(a, (JObject)achievement);
            if ((int)item["Current"] < (int)item["Quantity"]) throw new ServerError(54, "ID_GUI_QUEST_NOT_COMPLETE");
            return item;
        }

        Dictionary<string, object> ReceiveAchievement(Account a, Dictionary<string, object> d)
        {
            var item = ReachedAchievement(a, Int(d, "uaId"));
            if (!Lobby(a).ReceivedAchievements.Add(Int(d, "uaId"))) throw new ServerError(54, "ID_GUI_QUEST_NOT_COMPLETE");
            Grant(a, SuiteItems(Int(d, "uaId")));
            item["IsReceived"] = true;
            return item;
        }

        Dictionary<string, object> ChangeAchievementTitle(Account a, Dictionary<string, object> d)
        {
            ReachedAchievement(a, Int(d, "id"));
            a.Player.AchievementTitleId = Int(d, "id");
            return new Dictionary<string, object> { { "id", a.Player.AchievementTitleId } };
        }
    }
}
