using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCSmallFishFX : MonoBehaviour
    {
        public void Init(GameObject goldEffect, long goldReward, Vector3 fishPos, Vector3 targetPos)
        {
            throw new NotImplementedException();
        }
    }
}
