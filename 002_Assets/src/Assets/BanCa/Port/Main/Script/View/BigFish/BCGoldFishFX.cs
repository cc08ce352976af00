/*
 * Shows a gold fish's reward with a "+" prefix and always flies it to targetPos.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCGoldFishFX : BCGoldFX
    {
        public void Init(long goldReward, Vector3 fishPos, Vector3 targetPos)
        {
            Show(goldReward, fishPos, targetPos, true, "+");
        }
    }
}
