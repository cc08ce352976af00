/*
 * Reads an in-game skill whose ListSkillItems holds child skills of the same type, parsed
 * recursively, so the nesting depth follows the data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class IngameSkillData
    {
        public int ID;
        public string Asset;
        public EnumIngameSkillType SkillType;
        public List<IngameSkillData> ListSkillItems = new List<IngameSkillData>();

        public IngameSkillData Parse(Dictionary<string, object> data)
        {
            ID = Utils.Get<int>(data, "ID", true);
            Asset = Utils.Get<string>(data, "Asset", true);
            SkillType = (EnumIngameSkillType)Utils.Get<int>(data, "SkillType", true);
            ListSkillItems = new List<IngameSkillData>();
            var listSkillItemsList = Utils.Get<List<object>>(data, "ListSkillItems");
            if (listSkillItemsList != null)
            {
                foreach (var item in listSkillItemsList)
                {
                    // Each child is made with new IngameSkillData().Parse(...), which works
                    // because Parse returns this. The list is rebuilt on each Parse and stays
                    // empty when Get returns null.
                    ListSkillItems.Add(new IngameSkillData().Parse(item as Dictionary<string, object>));
                }
            }
            return this;
        }
    }
}
