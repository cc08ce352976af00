using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCSkillGroupsView : MonoBehaviour
    {
        public Dictionary<EnumIngameSkillType, Dictionary<int, BCItemSkillController>> ItemSkillGroups = new Dictionary<EnumIngameSkillType, Dictionary<int, BCItemSkillController>>();

        public void HideAllExtraSkills()
        {
            throw new NotImplementedException();
        }

        public void SetAllItemCardQuantities()
        {
            throw new NotImplementedException();
        }

        public void SetSkillIcon(EnumIngameSkillType skillType, int slot, int skillId)
        {
            throw new NotImplementedException();
        }
    }
}
