/*
 * Lists the achievements each time the panel is enabled, building one cell per server item. A
 * cell's buttons call Receive and SetTitle here. Each of these sends a request and acts only when
 * the reply's "ec" is 0: Receive refills that one cell from the reply, and SetTitle stores the new
 * title id on the player model.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The achievements of the profile's quest tab: a reached one's reward is received, and one can be worn as the player's title.</summary>
    public class BCAchievementView : MonoBehaviour
    {
        public Transform List;
        public BCAchievementCellView CellPrefab;

        private void OnEnable()
        {
            // Runs on every enable, so reopening the tab fetches the list again.
            BCGameService.Api.GetListAchievement(response =>
            {
                // Destroy takes effect after the current update, so this loop still sees every old
                // row, and the rows added below are not among them.
                foreach (Transform row in List)
                {
                    Destroy(row.gameObject);
                }
                // Every entry of "items" is cast to a dictionary and turned into
                // AchievementItemData for one cell.
                foreach (Dictionary<string, object> item in response.Get<List<object>>("items", true))
                {
                    BCAchievementCellView cell = Instantiate(CellPrefab, List);
                    cell.SetData(new AchievementItemData(item), this);
                    cell.gameObject.SetActive(true);
                }
            });
        }

        public void Receive(BCAchievementCellView cell, AchievementItemData data)
        {
            BCGameService.Api.ReceiveAchievementReward(data.Id, response =>
            {
                if (response.Get<int>("ec") == 0)
                {
                    // The reply itself is parsed as the achievement's new data and shown in the
                    // same cell.
                    cell.SetData(new AchievementItemData(response), this);
                }
            });
        }

        public void SetTitle(AchievementItemData data)
        {
            BCGameController.Api.SendAchievementTitle(data.Id, response =>
            {
                if (response.Get<int>("ec") == 0)
                {
                    // Stores the title id the server answers with, not the one sent.
                    BCModel.Api.Player.InfoBase.AchievementTitleID = response.Get<int>("id");
                }
            });
        }
    }
}
