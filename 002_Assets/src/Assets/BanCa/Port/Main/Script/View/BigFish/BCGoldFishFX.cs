using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCGoldFishFX : MonoBehaviour
    {
        public void Init(long goldReward, Vector3 fishPos, Vector3 targetPos)
        {
            throw new NotImplementedException();
        }
    }
}
