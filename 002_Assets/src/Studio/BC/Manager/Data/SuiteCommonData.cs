/*
 * Groups a list of ItemBaseData under one SuiteCommonId, the same id field that
 * AchievementItemData and LifeQuestItemData carry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class SuiteCommonData
    {
        public int SuiteCommonId;
        public List<ItemBaseData> ListItem = new List<ItemBaseData>();

        public SuiteCommonData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            SuiteCommonId = Utils.Get<int>(data, "SuiteCommonId", true);
            // The list is rebuilt on every Parse and stays empty when Get returns null; an entry
            // that is not a dictionary reaches ItemBaseData as null.
            ListItem = new List<ItemBaseData>();
            var listItemList = Utils.Get<List<object>>(data, "ListItem");
            if (listItemList != null)
            {
                foreach (var item in listItemList)
                {
                    ListItem.Add(new ItemBaseData(item as Dictionary<string, object>));
                }
            }
        }
    }
}
