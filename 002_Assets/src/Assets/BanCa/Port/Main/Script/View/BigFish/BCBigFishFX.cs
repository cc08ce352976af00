using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public partial class BCBigFishFX : MonoBehaviour
    {
        public Text Gold;

        /// <summary>Shows the gold at fishPos, then flies it to targetPos.</summary>
        public void Init(long goldReward, Vector3 fishPos, Vector3 targetPos, bool isMoveToTarget = true, string prefix = "")
        {
            transform.position = fishPos;
            Gold.text = prefix + goldReward.ToMoneyFormat();
            if (isMoveToTarget)
            {
                LeanTween.move(gameObject, targetPos, 1f);
            }
        }
    }
}
