using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCBigFishFX : MonoBehaviour
    {
        public void Init(long goldReward, Vector3 fishPos, Vector3 targetPos, bool isMoveToTarget = true, string prefix = "")
        {
            throw new NotImplementedException();
        }
    }
}
