/*
 * Shows a small fish's reward with a "+" prefix, flown to targetPos, through the shared BCGoldFX
 * display.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCSmallFishFX : BCGoldFX
    {
        public void Init(GameObject goldEffect, long goldReward, Vector3 fishPos, Vector3 targetPos)
        {
            Show(goldReward, fishPos, targetPos, true, "+");
        }
    }
}
