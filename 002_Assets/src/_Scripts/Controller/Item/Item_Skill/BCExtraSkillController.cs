using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCExtraSkillController : MonoBehaviour
    {
        public Dictionary<int, BCItemSkillController> SetData(List<IngameSkillData> listSkillItems)
        {
            throw new NotImplementedException();
        }
    }
}
