using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCBossFishFX : MonoBehaviour
    {
        public void Init(long goldReward, Vector3 fishPos, Vector3 targetPos, bool isMoveToTarget)
        {
            throw new NotImplementedException();
        }
    }
}
