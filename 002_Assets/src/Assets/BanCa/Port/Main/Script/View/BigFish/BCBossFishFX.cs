/*
 * Shows a boss fish's gold reward with a "+" prefix, moving it to targetPos only when
 * isMoveToTarget is set.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCBossFishFX : BCGoldFX
    {
        public void Init(long goldReward, Vector3 fishPos, Vector3 targetPos, bool isMoveToTarget)
        {
            Show(goldReward, fishPos, targetPos, isMoveToTarget, "+");
        }
    }
}
