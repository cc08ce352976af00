/*
 * Creates one skill button under this object for each extra skill, cloning the SkillButton prefab
 * of the BCSkillGroupsView above it. Each button is filled with its skill's data, and the buttons
 * are returned keyed by skill ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCExtraSkillController : MonoBehaviour
    {
        /// <summary>A button of the bar's kind for each extra skill, by id.</summary>
        public Dictionary<int, BCItemSkillController> SetData(List<IngameSkillData> listSkillItems)
        {
            Dictionary<int, BCItemSkillController> items = new Dictionary<int, BCItemSkillController>();
            foreach (IngameSkillData data in listSkillItems)
            {
                BCItemSkillController item = Instantiate(GetComponentInParent<BCSkillGroupsView>().SkillButton, transform).GetComponent<BCItemSkillController>();
                item.SetData(data);
                // Dictionary.Add throws if two entries in the list share an ID.
                items.Add(data.ID, item);
            }
            return items;
        }
    }
}
