/*
 * A scroller cell for one weekly quest. SetData chooses a localization key and its format
 * arguments from QuestType, fills the description and reward row, and sets the receive button. The
 * button's label and clickability follow the milestone status. A click passes this cell to the
 * callback the owning view supplied.
 */
using Studio;
using Studio.BC;
using TTBT.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

public class BCWeeklyEventItem : DynamicScrollerCellView
{
    public Text2 EventDesc;
    public BCWeeklyRewardView RewardView;
    public Button ReceiveButton;
    public Text2 ReceiveText;

    public WeeklyEventData Data;
    private System.Action<BCWeeklyEventItem> _onClickAction;

    public void SetData(WeeklyEventData data, System.Action<BCWeeklyEventItem> onClickAction)
    {
        Data = data;

        // If QuestType matches no case, the description gets an empty key and no arguments.
        var eventDescLocId = string.Empty;
        var locArgs = new string[] { };

        switch (data.BaseData.QuestType)
        {
            case (int)EnumWeeklyQuestType.CATCH_FISH:
                // A QuestTarget of 0 selects the "any fish" text, with arguments in the order:
                // goal, progress, goal.
                if (data.BaseData.QuestTarget == 0)
                {
                    eventDescLocId = "ID_GUI_EVENT_WEEKLY_LOGIN_CATCH_FISH_ALL";
                    locArgs = new[] { data.BaseData.QuestQuantity.ToString(), data.CurrentQuantity.ToString(), data.BaseData.QuestQuantity.ToString() };
                }
                else
                {
                    // The key suffix is the enum member's name, and the fish's display name is
                    // looked up from the QuestTarget id.
                    eventDescLocId = "ID_GUI_EVENT_WEEKLY_LOGIN_" + (EnumWeeklyQuestType)data.BaseData.QuestType;
                    var fishName = LanguageManager.api.GetKey("ID_GUI_FISH_NAME_" + data.BaseData.QuestTarget);
                    locArgs = new[] { data.BaseData.QuestQuantity.ToString(), fishName, data.CurrentQuantity.ToString(), data.BaseData.QuestQuantity.ToString() };
                }
                break;
            case (int)EnumWeeklyQuestType.CATCH_FISH_AT:
                eventDescLocId = "ID_GUI_EVENT_WEEKLY_LOGIN_" + (EnumWeeklyQuestType)data.BaseData.QuestType;
                // List.Find returns null when no shop entry has this ShopId, and reading LocId
                // then throws.
                var shopItem = BCCache.Api.DataConfig.Shop.Find(x => x.ShopId == data.BaseData.QuestTarget);
                var shopName = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + shopItem.LocId);
                locArgs = new[] { shopName, data.BaseData.QuestQuantity.ToString(), data.CurrentQuantity.ToString(), data.BaseData.QuestQuantity.ToString() };
                break;
            case (int)EnumWeeklyQuestType.CATCH_FISH_USE_GUN_SKILL:
                eventDescLocId = "ID_GUI_EVENT_WEEKLY_LOGIN_" + (EnumWeeklyQuestType)data.BaseData.QuestType;
                var gunSkillName = LanguageManager.api.GetKey("ID_ITEM_GUN_SKILL_NAME_" + data.BaseData.QuestTarget);
                locArgs = new[] { gunSkillName, data.BaseData.QuestQuantity.ToString(), data.CurrentQuantity.ToString(), data.BaseData.QuestQuantity.ToString() };
                break;
            case (int)EnumWeeklyQuestType.CATCH_FISH_AT_LEVEL:
                eventDescLocId = "ID_GUI_EVENT_WEEKLY_LOGIN_" + (EnumWeeklyQuestType)data.BaseData.QuestType;
                locArgs = new[] { data.BaseData.QuestQuantity.ToString(), data.CurrentQuantity.ToString(), data.BaseData.QuestQuantity.ToString() };
                break;
            case (int)EnumWeeklyQuestType.WIN_GOLD_IN_BC:
            case (int)EnumWeeklyQuestType.WIN_JACKPOT_COIN_IN_BC:
                eventDescLocId = "ID_GUI_EVENT_WEEKLY_LOGIN_" + (EnumWeeklyQuestType)data.BaseData.QuestType;
                var resourceName = LanguageManager.api.GetKey("ID_GUI_" + (EnumUserResourceType)data.BaseData.QuestTarget);
                var currentQuantity = data.CurrentQuantity.ToString();
                // Integer division truncates, so 2,750,000 shows as "2tr", 1,999 as "1k" and 999
                // stays "999"; the goal is shortened the same way.
                if (data.CurrentQuantity >= 1000000)
                    currentQuantity = (data.CurrentQuantity / 1000000) + "tr";
                else if (data.CurrentQuantity >= 1000)
                    currentQuantity = (data.CurrentQuantity / 1000) + "k";
                var maxQuantity = data.BaseData.QuestQuantity.ToString();
                if (data.BaseData.QuestQuantity >= 1000000)
                    maxQuantity = (data.BaseData.QuestQuantity / 1000000) + "tr";
                else if (data.BaseData.QuestQuantity >= 1000)
                    maxQuantity = (data.BaseData.QuestQuantity / 1000) + "k";
                locArgs = new[] { maxQuantity, resourceName, currentQuantity, maxQuantity };
                break;
        }

        EventDesc.SetLocalize(eventDescLocId, locArgs);
        RewardView.SetData(data.BaseData.Reward);

        // The button is named after the key plus each argument joined by "_", e.g. KEY_10_3_10, so
        // each quest's button gets a distinct name.
        if (locArgs.Length > 0)
            foreach (string locArg in locArgs)
                eventDescLocId = eventDescLocId + "_" + locArg;

        ReceiveButton.name = eventDescLocId;
        _onClickAction = onClickAction;
        // The listener is registered again on every SetData because scroller cells are reused for
        // different rows.
        BCUtils.AddClickListener(ReceiveButton, GetType().Name, OnClickMe);

        // Only an Active milestone can be claimed; None and Received leave the button disabled.
        ReceiveButton.interactable = data.BaseData.Status == EnumMilestoneStatus.Active;

        switch (data.BaseData.Status)
        {
            case EnumMilestoneStatus.None:
                ReceiveText.SetLocalize("ID_GUI_HAVENOT_RECEIVE");
                break;
            case EnumMilestoneStatus.Active:
                ReceiveText.SetLocalize("ID_GUI_RECEIVE");
                break;
            case EnumMilestoneStatus.Received:
                ReceiveText.SetLocalize("ID_GUI_ALREADY_RECEIVE");
                break;
        }
    }

    public void OnClickMe()
    {
        _onClickAction.Invoke(this);
    }
}
