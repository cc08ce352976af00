using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Studio.BC
{
    public class SkillController : MonoBehaviour
    {
        public static SkillController Api;

        public bool IsReadyCastSkill = true;
        public bool IsCastSkill;
        public int SkillId { get; set; }
        public float IceSkillEffectTimeLeft { get; set; }
        public float SlowSkillEffectTimeLeft { get; set; }
        public float SpeedSkillEffectTimeLeft { get; set; }
        public GameObject SkillHint;
        /// <summary>The energy of my gun skill, in percent.</summary>
        public int Energy;
        /// <summary>The effect skills running now: each catch names them.</summary>
        public List<int> ActiveEffectSkills = new List<int>();
        /// <summary>The skill bar's gun skill button: it fires my gun's skill.</summary>
        public const int GunSkillSlot = 1;

        /// <summary>The battle's and the demo battle's screens each have one: the one shown is Api.</summary>
        private void OnEnable()
        {
            // Whichever screen was enabled last becomes Api.
            Api = this;
        }

        /// <summary>
        /// Clears the selection and makes a skill castable again, whatever skillId is passed.
        /// </summary>
        public void OnSkillCompleteAction(int skillId)
        {
            SkillId = 0;
            IsCastSkill = false;
            IsReadyCastSkill = true;
        }

        /// <summary>The gun skill selected is fired where the player taps.</summary>
        public void SendFireSkill(float angle, float posX, float posY)
        {
            // IsCastSkill stays true until the answer arrives, or until the selection is left.
            IsCastSkill = true;
            BCConfig.Api.GameBattleData.UserFireSkill(angle, posX, posY, BCBattleController.Api.GunID, SkillId);
        }

        /// <summary>A skill fired at the table. An effect skill of mine runs for its Duration (my bullets mark the fish they hit) and shows my cards
        /// left; a gun skill blasts where it was fired and, mine, takes the fish within its Radius and shows my skill items left.</summary>
        public void FireSkillResponse(Dictionary<string, object> dataResponse)
        {
            BCBattleController battle = BCBattleController.Api;
            // On an error the selected skill is dropped, and "es" is shown as a localization key.
            if (Utils.Get<int>(dataResponse, "ec") != 0)
            {
                OnSkillCompleteAction(SkillId);
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(Utils.Get<string>(dataResponse, "es")));
                return;
            }
            int skillId = Utils.Get<int>(dataResponse, "SkillID");
            int quantity = Utils.Get<int>(dataResponse, "quantity");
            // The answer's StationID goes through GetStationView before it is compared with my
            // station.
            bool isMine = battle.GetStationView(Utils.Get<int>(dataResponse, "StationID")) == battle.MySelfInfo.StationId;
            SkillItemData skill = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId);
            // A Duration above 0 marks an effect skill, and anything else is a gun skill. Another
            // player's effect skill changes nothing here.
            if (skill.Duration > 0f)
            {
                if (isMine)
                {
                    ActiveEffectSkills.Add(skillId);
                    battle.SetEffectItemCardQuantity(skillId, quantity);
                    // When the cooldown ends, the skill leaves ActiveEffectSkills, and
                    // ActiveEffectSkill can fire it again.
                    battle.BattleView.SkillGroupsView.ItemSkillGroups[EnumIngameSkillType.EFFECT_SKILL][skillId].Cooldown(skill.Duration, () => ActiveEffectSkills.Remove(skillId));
                }
                return;
            }
            // Only X and Y come from the answer, so the blast sits at Z 0.
            Vector3 target = new Vector3(Utils.Get<float>(dataResponse, "PosX"), Utils.Get<float>(dataResponse, "PosY"));
            BCObjectPool.Api.GetEffectAsync(skill.Asset_Skill, go =>
            {
                go.transform.SetParent(battle.BattleView.EffectContent, false);
                go.transform.position = target;
                go.SetActive(true);
                // The blast effect goes back to the pool after 1 second.
                StartCoroutine(BCObjectPool.Api.DelayPushEffect(1f, go.name, go));
            });
            if (isMine)
            {
                UpdateUserSkillEnergy(Utils.Get<int>(dataResponse, "energy"));
                battle.BattleView.SetSkillQuantity(EnumIngameSkillType.GUN_SKILL, GunSkillSlot, quantity, skill.ShopId);
                // Only swimming fish whose distance from the target is at most the skill's Radius
                // count. Dying or vanishing fish are left out.
                List<int> fishIds = battle.FishManager.Values.Where(x => x.CurrentState == FISH_STATE.SWIM && (x.transform.position - target).magnitude <= skill.Radius).Select(x => x.FishId).ToList();
                BCConfig.Api.GameBattleData.SendSkillCatchFish(skillId, battle.GunID, fishIds);
                battle.BattleView.SkillGroupsView.ItemSkillGroups[EnumIngameSkillType.GUN_SKILL][GunSkillSlot].UnSelected();
                // Once the catch is sent, my gun skill button is deselected and a skill can be
                // cast again.
                OnSkillCompleteAction(skillId);
            }
        }

        public void DisableSkillHint()
        {
            SkillHint.SetActive(false);
        }

        public void UpdateUserSkillEnergy(int energy)
        {
            Energy = energy;
        }

        public List<object> SkillEffectList()
        {
            // The running effect skills in object form, for sending with a catch.
            return ActiveEffectSkills.ToListObject();
        }

        public void ActiveDemoSkill()
        {
            DemoBattleController.Api.FireSkill();
        }

        /// <summary>The gun skill button (its slot): selects my gun's skill (the next tap fires it), or leaves it.</summary>
        public void ActiveGunSkill(int skillId)
        {
            BCItemSkillController button = BCBattleController.Api.BattleView.SkillGroupsView.ItemSkillGroups[EnumIngameSkillType.GUN_SKILL][skillId];
            // Pressing the button while a skill is selected leaves the selection, and nothing is
            // fired.
            if (SkillId > 0)
            {
                OnSkillCompleteAction(SkillId);
                button.UnSelected();
                return;
            }
            // The skill is always the one belonging to my current gun's kind.
            SkillId = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(BCBattleController.Api.GunID).SkillID;
            button.Selected();
        }

        /// <summary>An effect skill button: the skill is fired at once, one card spent, unless it runs already.</summary>
        public void ActiveEffectSkill(int skillId)
        {
            // A running effect skill is not sent again. Angle and position are 0 because an effect
            // skill has no target.
            if (!ActiveEffectSkills.Contains(skillId))
            {
                BCConfig.Api.GameBattleData.UserFireSkill(0f, 0f, 0f, BCBattleController.Api.GunID, skillId);
            }
        }

        /// <summary>"+N" or "-N" over a skill button whose count changed.</summary>
        public void CreateSkillFloatText(int quantity, Transform target)
        {
            // A count that did not change shows no text.
            if (quantity == 0)
            {
                return;
            }
            BCObjectPool.Api.GetEffectAsync("floatingtextadd", go =>
            {
                go.transform.SetParent(target, false);
                // Only a gain gets the "+" prefix, and a loss gets an empty prefix. For example, 3
                // is given "+" and -2 is given "".
                go.GetComponent<BCFloatingText>().SetData(quantity, quantity > 0 ? "+" : "");
                StartCoroutine(BCObjectPool.Api.DelayPushEffect(1f, go.name, go));
            });
        }
    }
}
