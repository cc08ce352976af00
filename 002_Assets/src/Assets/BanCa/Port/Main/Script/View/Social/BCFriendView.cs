/*
 * Shows the friends popup's rows for one tab at a time. SetData shows the friends list already
 * held in FriendData. The tab buttons call Load, which asks BCGameService for that tab's list and
 * rebuilds the rows from the response's items. Rows call DoAction, which passes the action to
 * BCGameController and then reloads whichever tab _tab holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The friends popup: the friend list, the requests received and the recommended players, each row with its actions.</summary>
    public class BCFriendView : BaseView
    {
        public Transform List;
        public BCFriendCellView CellPrefab;
        public BCFriendChatView Chat;

        /// <summary>
        /// The tab most recently shown or requested; DoAction reloads this tab after an action
        /// finishes.
        /// </summary>
        private EnumFriendTab _tab;

        public void SetData(FriendData data)
        {
            Show(EnumFriendTab.Friends, data.ListFriend);
        }

        private void Show(EnumFriendTab tab, List<FriendCellData> cells)
        {
            _tab = tab;
            // Old rows are cleared before new ones are added, so switching tabs never mixes the
            // lists.
            foreach (Transform row in List)
            {
                Destroy(row.gameObject);
            }
            foreach (var data in cells)
            {
                BCFriendCellView cell = Instantiate(CellPrefab, List);
                cell.SetData(data, tab, this);
                cell.gameObject.SetActive(true);
            }
        }

        private void Load(EnumFriendTab tab)
        {
            // _tab is set before the request is sent, so an action taken while the list loads
            // reloads the tab that was asked for.
            _tab = tab;
            Action<Dictionary<string, object>> onComplete = response =>
            {
                var cells = new List<FriendCellData>();
                var items = response.Get<List<object>>("items", true);
                // A response without items shows an empty list instead of failing.
                if (items != null)
                {
                    // Each item must be a dictionary; any other entry throws InvalidCastException
                    // in the foreach cast.
                    foreach (Dictionary<string, object> item in items)
                    {
                        cells.Add(new FriendCellData(item));
                    }
                }
                Show(tab, cells);
            };
            switch (tab)
            {
                case EnumFriendTab.Friends:
                    BCGameService.Api.FriendGetList(onComplete);
                    break;
                case EnumFriendTab.Requests:
                    BCGameService.Api.FriendGetRequestList(onComplete);
                    break;
                case EnumFriendTab.Recommends:
                    BCGameService.Api.FriendGetRecommendList(onComplete);
                    break;
            }
        }

        public void OnClickFriendTab()
        {
            Load(EnumFriendTab.Friends);
        }

        public void OnClickRequestTab()
        {
            Load(EnumFriendTab.Requests);
        }

        public void OnClickRecommendTab()
        {
            Load(EnumFriendTab.Recommends);
        }

        public void DoAction(FriendCellData data, EnumFriendAction action)
        {
            // The reload after the action shows the server's new state, such as a request that has
            // disappeared after it was accepted.
            BCGameController.Api.FriendDoAction(data.PlayerId, data.Nick, action, () => Load(_tab));
        }
    }
}
