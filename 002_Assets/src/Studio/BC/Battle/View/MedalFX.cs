using UnityEngine;

namespace Studio.BC
{
    public class MedalFX : BCGoldFX
    {
        /// <summary>The medal of a big catch, in the middle of where it is put, kept shareTime seconds more.</summary>
        public void InitMedal(long goldReward, int fishKind, Vector3 targetPos, float shareTime)
        {
            // Centred on its parent before Show, so the medal starts from the parent's position.
            transform.localPosition = Vector3.zero;
            Show(goldReward, transform.position, targetPos, false, "+", shareTime);
        }
    }
}
