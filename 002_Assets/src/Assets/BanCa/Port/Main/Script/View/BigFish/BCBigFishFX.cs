/*
 * Shows a big fish's gold reward, flying it to targetPos or leaving it in place, with a
 * caller-chosen prefix.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCBigFishFX : BCGoldFX
    {
        public void Init(long goldReward, Vector3 fishPos, Vector3 targetPos, bool isMoveToTarget = true, string prefix = "")
        {
            Show(goldReward, fishPos, targetPos, isMoveToTarget, prefix);
        }
    }
}
