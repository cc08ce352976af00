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
            foreach (Dictionary<int, BCItemSkillController> group in ItemSkillGroups.Values)
            {
                foreach (BCItemSkillController item in group.Values)
                {
                    item.HideExtraButton();
                }
            }
        }

        public void SetAllItemCardQuantities()
        {
            Dictionary<int, BCItemSkillController> cards;
            if (!ItemSkillGroups.TryGetValue(EnumIngameSkillType.EFFECT_SKILL, out cards))
            {
                return;
            }
            foreach (KeyValuePair<int, BCItemSkillController> card in cards)
            {
                ConsumableItemData item = BCModel.Api.Player.Inventory.ListConsumable.Find(x => x.ShopId == card.Key);
                card.Value.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, card.Key, item != null ? item.Quantity : 0);
            }
        }

        public void SetSkillIcon(EnumIngameSkillType skillType, int slot, int skillId)
        {
            Dictionary<int, BCItemSkillController> group;
            if (ItemSkillGroups.TryGetValue(skillType, out group) && group.ContainsKey(slot))
            {
                group[slot].ChangeGunSkillIcon(skillId);
            }
        }
    }
}
