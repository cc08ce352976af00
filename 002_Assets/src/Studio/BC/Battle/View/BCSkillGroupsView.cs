/*
 * Builds the skill bar from the config and indexes every button in ItemSkillGroups, first by skill
 * type and then by ID; other code reaches the buttons through this index. Awake creates one button
 * for each in-game skill entry and adds any extra buttons that button reports back. While the view
 * is enabled, each inventory update refreshes the effect cards' counts from my consumables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCSkillGroupsView : MonoBehaviour
    {
        /// <summary>
        /// The inner key is the skill's ID, or for extras, the key that the parent button hands
        /// back.
        /// </summary>
        public Dictionary<EnumIngameSkillType, Dictionary<int, BCItemSkillController>> ItemSkillGroups = new Dictionary<EnumIngameSkillType, Dictionary<int, BCItemSkillController>>();
        public GameObject SkillButton;

        /// <summary>The bar: one button for each skill of the in-game skill data (InGameSkillData), the extra skills under their container.</summary>
        private void Awake()
        {
            foreach (IngameSkillData data in BCCache.Api.DataConfig.IngameSkillData.Values)
            {
                BCItemSkillController item = Instantiate(SkillButton, transform).GetComponent<BCItemSkillController>();
                Add(data.SkillType, data.ID, item);
                // Extra buttons arrive through this callback. Each goes into the group of its own
                // data's skill type, which can differ from its parent's type.
                item.SetData(data, extras =>
                {
                    foreach (KeyValuePair<int, BCItemSkillController> extra in extras)
                    {
                        Add(extra.Value.Data().SkillType, extra.Key, extra.Value);
                    }
                });
            }
        }

        private void Add(EnumIngameSkillType skillType, int id, BCItemSkillController item)
        {
            if (!ItemSkillGroups.ContainsKey(skillType))
            {
                ItemSkillGroups.Add(skillType, new Dictionary<int, BCItemSkillController>());
            }
            // This uses indexer assignment, so a repeated ID replaces the earlier button instead
            // of throwing.
            ItemSkillGroups[skillType][id] = item;
        }

        /// <summary>Cards won or spent outside the battle's answers (UPDATE_INVENTORY) show on the bar.</summary>
        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable means a hidden bar is not refreshed
            // and the handler does not outlive the view.
            BCGameController.Api.OnUpdateInventory += SetAllItemCardQuantities;
        }

        private void OnDisable()
        {
            BCGameController.Api.OnUpdateInventory -= SetAllItemCardQuantities;
        }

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
            // With no effect skill group, there are no cards to count.
            if (!ItemSkillGroups.TryGetValue(EnumIngameSkillType.EFFECT_SKILL, out cards))
            {
                return;
            }
            foreach (KeyValuePair<int, BCItemSkillController> card in cards)
            {
                ConsumableItemData item = BCModel.Api.Player.Inventory.ListConsumable.Find(x => x.ShopId == card.Key);
                // A card matches the inventory item whose ShopId equals its key. If no item
                // matches, the card shows 0.
                card.Value.SetSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, card.Key, item != null ? item.Quantity : 0);
            }
        }

        public void SetSkillIcon(EnumIngameSkillType skillType, int slot, int skillId)
        {
            Dictionary<int, BCItemSkillController> group;
            // An unknown type or slot is ignored.
            if (ItemSkillGroups.TryGetValue(skillType, out group) && group.ContainsKey(slot))
            {
                group[slot].ChangeGunSkillIcon(skillId);
            }
        }
    }
}
