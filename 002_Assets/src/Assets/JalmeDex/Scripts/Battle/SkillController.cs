using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class SkillController : MonoBehaviour
    {
        public static SkillController Api;

        public bool IsReadyCastSkill;
        public bool IsCastSkill;
        public int SkillId { get; set; }
        public float IceSkillEffectTimeLeft { get; set; }
        public float SlowSkillEffectTimeLeft { get; set; }
        public float SpeedSkillEffectTimeLeft { get; set; }

        public void OnSkillCompleteAction(int skillId)
        {
            throw new NotImplementedException();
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
            throw new NotImplementedException();
        }

        public void UpdateUserSkillEnergy(int energy)
        {
            throw new NotImplementedException();
        }

        public List<object> SkillEffectList()
        {
            throw new NotImplementedException();
        }

        public void ActiveDemoSkill()
        {
            throw new NotImplementedException();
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
