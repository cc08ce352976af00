using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class SkillController : MonoBehaviour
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

        /// <summary>The battle's and the demo battle's screens each have one: the one shown is Api.</summary>
        private void OnEnable()
        {
            Api = this;
        }

        public void OnSkillCompleteAction(int skillId)
        {
            SkillId = 0;
            IsCastSkill = false;
            IsReadyCastSkill = true;
        }

        public void SendFireSkill(float angle, float posX, float posY)
        {
            throw new NotImplementedException();
        }

        public void FireSkillResponse(Dictionary<string, object> dataResponse)
        {
            throw new NotImplementedException();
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
            return ActiveEffectSkills.ToListObject();
        }

        public void ActiveDemoSkill()
        {
            DemoBattleController.Api.FireSkill();
        }

        public void ActiveGunSkill(int skillId)
        {
            throw new NotImplementedException();
        }

        public void ActiveEffectSkill(int skillId)
        {
            throw new NotImplementedException();
        }

        public void CreateSkillFloatText(int quantity, Transform target)
        {
            throw new NotImplementedException();
        }
    }
}
