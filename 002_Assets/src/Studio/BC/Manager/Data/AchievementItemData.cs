/*
 * Holds one achievement entry read from a string-keyed dictionary. The constructor hands the
 * dictionary to Parse, which fills each field from its own key through Utils.Get.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class AchievementItemData
    {
        public int Id;
        public string Asset;
        public int Current;
        public int Quantity;
        public bool IsReceived;
        public int SuiteCommonId;

        public AchievementItemData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        /// <summary>
        /// Parse can be called again on a live object, and every field is then overwritten from the
        /// new dictionary.
        /// </summary>
        public void Parse(Dictionary<string, object> data)
        {
            Id = Utils.Get<int>(data, "Id", true);
            Asset = Utils.Get<string>(data, "Asset", true);
            Current = Utils.Get<int>(data, "Current", true);
            Quantity = Utils.Get<int>(data, "Quantity", true);
            IsReceived = Utils.Get<bool>(data, "IsReceived", true);
            SuiteCommonId = Utils.Get<int>(data, "SuiteCommonId", true);
        }
    }
}
