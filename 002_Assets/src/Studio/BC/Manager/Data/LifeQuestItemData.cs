/*
 * Reads one life quest entry from a dictionary. It has the same Quantity, Current, IsReceived and
 * SuiteCommonId fields as AchievementItemData, plus QuestId, GroupId and Type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class LifeQuestItemData
    {
        public int QuestId;
        public int GroupId;
        public EnumQuestType Type;
        public string Asset;
        public int Quantity;
        public int Current;
        public bool IsReceived;
        public int SuiteCommonId;

        public LifeQuestItemData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            QuestId = Utils.Get<int>(data, "QuestId", true);
            GroupId = Utils.Get<int>(data, "GroupId", true);
            // Type is read straight as EnumQuestType, rather than as an int and then cast like the
            // other enums in these classes, so the conversion rests on Utils.Get.
            Type = Utils.Get<EnumQuestType>(data, "Type", true);
            Asset = Utils.Get<string>(data, "Asset", true);
            Quantity = Utils.Get<int>(data, "Quantity", true);
            Current = Utils.Get<int>(data, "Current", true);
            IsReceived = Utils.Get<bool>(data, "IsReceived", true);
            SuiteCommonId = Utils.Get<int>(data, "SuiteCommonId", true);
        }
    }
}
