/*
 * Fetches the life quests on each enable and shows them in a recycling scroller. Each row's
 * receive button comes back to OnClickReceive, which asks the server for that quest's reward. On
 * "ec" 0 it refills the row from the reply.
 */
using System.Collections.Generic;
using TTBT.DynamicScroller;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The life quests of the profile's quest tab; a finished quest's reward is claimed from its row.</summary>
    public class BCLifeQuestView : MonoBehaviour, IDynamicScrollerDelegate
    {
        public DynamicScroller Scroller;
        public BCUserQuestCellView PrefabItem;

        private readonly List<LifeQuestItemData> _quests = new List<LifeQuestItemData>();

        private void Awake()
        {
            // Set once in Awake, so the scroller already has its delegate by the time OnEnable
            // reloads it.
            Scroller.Delegate = this;
        }

        private void OnEnable()
        {
            BCGameService.Api.GetLifeQuest(response =>
            {
                // The old list is cleared in the callback, just before the reload, so the rows of
                // the last visit stay until the reply arrives.
                _quests.Clear();
                foreach (Dictionary<string, object> item in response.Get<List<object>>("items", true))
                {
                    _quests.Add(new LifeQuestItemData(item));
                }
                Scroller.ReloadData();
            });
        }

        public int GetCellCount(DynamicScroller scroller)
        {
            return _quests.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            // Every row takes the prefab's height.
            return PrefabItem.GetComponent<RectTransform>().rect.size.y;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            var cell = scroller.GetCellView(PrefabItem, dataIndex) as BCUserQuestCellView;
            cell.SetData(_quests[dataIndex]);
            // Set on each reuse, so a recycled cell always reports back here.
            cell.OnClickReceiveAction = OnClickReceive;
            return cell;
        }

        private void OnClickReceive(BCUserQuestCellView cell)
        {
            BCGameService.Api.ReceiveLifeQuestReward(cell.Data.QuestId, response =>
            {
                if (response.Get<int>("ec") == 0)
                {
                    // Only the cell is refilled; the entry in _quests stays as fetched until the
                    // next enable.
                    cell.SetData(new LifeQuestItemData(response));
                }
            });
        }
    }
}
