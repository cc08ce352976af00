using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class MedalFX : MonoBehaviour
    {
        public void InitMedal(long goldReward, int fishKind, Vector3 targetPos, float shareTime)
        {
            throw new NotImplementedException();
        }
    }
}
