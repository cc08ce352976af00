/*
 * Lists weekly-event milestones in a scroller and handles reward claims. SetData wraps each
 * milestone in WeeklyEventData and copies in progress and status from the server "details". It
 * then orders the rows Active, None, Received and reloads the scroller. A claim callback updates
 * the clicked cell in place, refreshes the tab's notify badge from the remaining Active rows, and
 * flies reward effects to the player's avatar.
 */
using System.Collections.Generic;
using Studio;
using Studio.BC;
using TTBT.DynamicScroller;
using UnityEngine;

public class WeeklyEventData
{
    public EventMileStoneData BaseData;
    public int CurrentQuantity;

    /// <summary>
    /// Returns itself so a new instance can be created and filled in one expression.
    /// </summary>
    public WeeklyEventData Parse(EventMileStoneData baseData)
    {
        BaseData = baseData;
        return this;
    }
}

public class BCWeeklyEventView : MonoBehaviour, IDynamicScrollerDelegate
{
    public DynamicScroller Scroller;
    public BCWeeklyEventItem PrefabItem;

    private Transform _rewardTransform;

    private float _cellHeight;
    public List<WeeklyEventData> ListEventData
    {
        get
        {
            if (_listEventData == null)
                _listEventData = new List<WeeklyEventData>();
            return _listEventData;
        }
    }

    private List<WeeklyEventData> _listEventData;

    public int GetCellCount(DynamicScroller scroller)
    {
        return ListEventData.Count;
    }

    public float GetCellSize(DynamicScroller scroller, int dataIndex)
    {
        return _cellHeight;
    }

    public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
    {
        // Cells are recycled by the scroller, so each request binds the row's data and this view's
        // click handler again.
        var item = scroller.GetCellView(PrefabItem, dataIndex) as BCWeeklyEventItem;
        item.SetData(ListEventData[dataIndex], OnReceiveButtonClick);
        return item;
    }

    private BCEventTabView _eventTab;

    private void Awake()
    {
        // Every row uses the prefab's height. The prefab is then hidden so it acts only as a
        // template.
        _cellHeight = PrefabItem.GetComponent<RectTransform>().rect.size.y;
        PrefabItem.gameObject.SetActive(false);
        Scroller.Delegate = this;
    }

    public void SetData(EventData eventData, Dictionary<string, object> dataResponse, BCEventTabView eventTab, Transform rewardTransform)
    {
        var details = Utils.Get<List<object>>(dataResponse, "details");
        _rewardTransform = rewardTransform;
        _eventTab = eventTab;
        ListEventData.Clear();

        for (int i = 0; i < eventData.MileStones.Count; i++)
            ListEventData.Add(new WeeklyEventData().Parse(eventData.MileStones[i]));

        // Each detail is matched by eventDetailId. A detail with no matching milestone makes Find
        // return null, and the assignments that follow then throw.
        foreach (Dictionary<string, object> item in details)
        {
            var detailId = Utils.Get<int>(item, "eventDetailId");
            var quantity = Utils.Get<int>(item, "quantity");
            var status = Utils.Get<int>(item, "status");

            var weeklyEventData = ListEventData.Find(x => x.BaseData.EventDetailId == detailId);
            weeklyEventData.CurrentQuantity = quantity;
            weeklyEventData.BaseData.Status = (EnumMilestoneStatus)status;
        }

        // FindAll keeps list order within each group, so milestones A(None), B(Active),
        // C(Received), D(Active) end up as B, D, A, C. Rows with any other status are dropped from
        // the list.
        var listActive = new List<WeeklyEventData>();
        listActive.AddRange(ListEventData.FindAll(x => x.BaseData.Status == EnumMilestoneStatus.Active));

        var listNone = new List<WeeklyEventData>();
        listNone.AddRange(ListEventData.FindAll(x => x.BaseData.Status == EnumMilestoneStatus.None));

        var listReceived = new List<WeeklyEventData>();
        listReceived.AddRange(ListEventData.FindAll(x => x.BaseData.Status == EnumMilestoneStatus.Received));

        ListEventData.Clear();
        ListEventData.AddRange(listActive);
        ListEventData.AddRange(listNone);
        ListEventData.AddRange(listReceived);

        Scroller.ReloadData();
    }

    public void OnReceiveButtonClick(BCWeeklyEventItem item)
    {
        BCGameService.Api.ReceiveEventReward((int)EnumEventType.Weekly, item.Data.BaseData.EventDetailId, (dataResponse) =>
        {
            // An "ec" of 0 means success. The cell and its data are updated directly without a
            // reload, so the row stays where it is until the next SetData.
            var ec = Utils.Get<int>(dataResponse, "ec");
            if (ec == 0)
            {
                item.ReceiveButton.interactable = false;
                item.ReceiveText.SetLocalize("ID_GUI_ALREADY_RECEIVE");
                item.Data.BaseData.Status = EnumMilestoneStatus.Received;
            }
            else
            {
                // The "es" error string is used as a localization key for the message box.
                var es = Utils.Get<string>(dataResponse, "es");

                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(es));
            }

            // The badge is turned off, then back on at the first remaining Active row; the loop
            // stops once it is active.
            _eventTab.NotifyGo.SetActive(false);
            foreach (WeeklyEventData weeklyEventData in ListEventData)
            {
                if (_eventTab.NotifyGo.activeInHierarchy)
                    break;
                if (weeklyEventData.BaseData.Status == EnumMilestoneStatus.Active)
                    _eventTab.NotifyGo.SetActive(true);
            }

            // For each visible reward cell, a pooled "FishItemDelivery" effect is fetched
            // asynchronously. It is placed at the cell and sent toward the player's avatar; this
            // runs whatever "ec" was returned.
            if (BCGameController.Api != null && BCGameController.Api.CentralView != null)
            {
                foreach (var cell in item.RewardView.Scroller.ActiveCells)
                {
                    BCObjectPool.Api.GetEffectAsync("FishItemDelivery", (goDelivery) =>
                    {
                        var itemView = cell as BCItemView;
                        goDelivery.transform.SetParent(_rewardTransform);

                        var ctrl = goDelivery.GetComponent<BCSpecialFishItemDeliveryView>();
                        ctrl.transform.position = itemView.transform.position;
                        goDelivery.SetActive(true);
                        ctrl.Init(itemView.Data, BCGameController.Api.CentralView.PlayerInfo.Avatar.transform.position, true);
                    });
                }
            }

           // Loading is hidden when the response has been handled; the asynchronous effects are
           // not waited for.
           BCViewHelper.Api.HideLoading();
        });
    }
}
