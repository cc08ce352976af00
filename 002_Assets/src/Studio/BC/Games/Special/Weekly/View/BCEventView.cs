/*
 * Rebuilds the event tabs from a list on each SetData and swaps the page under them. The tutorial
 * page is filled straight from the event's raw data. The weekly page is filled only after the
 * server returns that event's detail.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The events popup ("EventView"): a tab for each shown event that has a page here (the weekly milestones, the tutorial).</summary>
    public class BCEventView : BaseView
    {
        public BCEventTabView TabPrefab;
        public BCWeeklyEventView WeeklyView;
        public BCEventTutorial TutorialView;
        public Button CloseButton;

        private readonly List<BCEventTabView> _tabs = new List<BCEventTabView>();

        public void SetData(List<EventData> events)
        {
            BCUtils.AddClickListener(CloseButton, GetType().Name, () => Close());
            // The template stays hidden, and only its clones are shown.
            TabPrefab.gameObject.SetActive(false);
            // Tabs from an earlier SetData are destroyed first, so a refresh doesn't stack
            // duplicate tabs.
            foreach (var tab in _tabs)
            {
                Destroy(tab.gameObject);
            }
            _tabs.Clear();
            foreach (var evt in events)
            {
                var type = (EnumEventType)evt.EventType;
                // Hidden events and every type other than Weekly (31) or Tutorial (0) get no tab;
                // for example, type 1 (WofReceiveGift) is skipped.
                if (evt.IsHide || (type != EnumEventType.Weekly && type != EnumEventType.Tutorial))
                {
                    continue;
                }
                var tab = Instantiate(TabPrefab, TabPrefab.transform.parent);
                tab.name = type.ToString();
                tab.gameObject.SetActive(true);
                tab.Title.SetLocalize("ID_GUI_EVENT_NAME_" + evt.EventType);
                tab.NotifyGo.SetActive(evt.IsHaveGiftReceive);
                // Each pass of the foreach has its own tab and evt, so each button opens its own
                // event.
                BCUtils.AddClickListener(tab.GetComponent<Button>(), GetType().Name, () => ShowTab(tab, evt));
                _tabs.Add(tab);
                // The first kept event opens at once, and later tabs wait for a click.
                if (_tabs.Count == 1)
                {
                    ShowTab(tab, evt);
                }
            }
        }

        private void ShowTab(BCEventTabView tab, EventData evt)
        {
            bool isTutorial = evt.EventType == (int)EnumEventType.Tutorial;
            WeeklyView.gameObject.SetActive(!isTutorial);
            TutorialView.gameObject.SetActive(isTutorial);
            if (isTutorial)
            {
                TutorialView.SetData(evt.RawData);
                return;
            }
            // The loading indicator covers the wait for GetEventDetail and is hidden in the same
            // callback, after the weekly page is filled.
            BCViewHelper.Api.ShowLoading();
            BCGameService.Api.GetEventDetail(evt.EventType, response =>
            {
                WeeklyView.SetData(evt, response, tab, transform);
                BCViewHelper.Api.HideLoading();
            });
        }
    }
}
