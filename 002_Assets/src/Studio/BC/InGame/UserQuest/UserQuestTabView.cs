/*
 * Pairs a rank tab button with its quest and defines the quest record parsed from server
 * dictionaries. SetTabData names the button after the group, sets a localized title, and routes
 * clicks through OnClickTab to the owner. Parse overwrites every field and returns the same
 * instance, so it can fill a new object or refresh a stored one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public class UserQuestTabView : MonoBehaviour
    {
        public UserQuestData TabData;
        public Text TabText;
        public Button TabButton;
        public Action<UserQuestTabView> OnClickTab;

        public GameObject Notify;
        public void SetTabData(UserQuestData tabData)
        {
            this.TabData = tabData;
            this.TabButton.name = "group_" + tabData.GroupID;
            BCUtils.AddClickListener(this.TabButton, "UserQuestIngame", OnTabButtonClick);
            // Casting to EnumUserQuestRank makes the key end with that member's name, or with the
            // plain number if no member has that value.
            this.TabText.text = LanguageManager.api.GetKey("ID_GUI_USER_QUEST_TITLE_" + (EnumUserQuestRank)this.TabData.GroupID);
        }

        
        public void OnTabButtonClick()
        {
            if(OnClickTab != null)
            {
                OnClickTab(this);
            }
        }

        public void SetActiveNotify(bool isEnable)
        {
            Notify.SetActive(isEnable);
        }
    }

    public class UserQuestData
    {
        public int QuestID;
        public int GroupID;
        public int QuestTargetID;
        public int CurrentQuantity;
        public int TargetQuantity;
        public int SuiteDropRateID;

        public UserQuestData Parse(Dictionary<string, object> data)
        {
            QuestID = Utils.Get<int>(data, "ID", true);
            GroupID = Utils.Get<int>(data, "group_id", true);
            QuestTargetID = Utils.Get<int>(data, "quest_target", true);
            CurrentQuantity = Utils.Get<int>(data, "current_quantity", true);
            TargetQuantity = Utils.Get<int>(data, "quest_quantity", true);
            SuiteDropRateID = Utils.Get<int>(data, "suite_drop_rate", true);
            return this;
        }
    }
}
