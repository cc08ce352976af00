using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The gold of a catch, as the gold and medal effects show it: the amount where it appears, flown to the player's gun or left in place,
    /// then back to the effect pool.</summary>
    public abstract class BCGoldFX : MonoBehaviour
    {
        public Text GoldText;
        public float ShowTime = 1f;

        protected void Show(long goldReward, Vector3 fromPos, Vector3 targetPos, bool isMoveToTarget, string prefix, float extraTime = 0f)
        {
            GoldText.text = prefix + goldReward.ToMoneyFormat();
            transform.position = fromPos;
            System.Action onDone = () => BCObjectPool.Api.PushEffect(name, gameObject);
            if (isMoveToTarget)
            {
                LeanTween.move(gameObject, targetPos, ShowTime + extraTime).setOnComplete(onDone);
            }
            else
            {
                LeanTween.delayedCall(gameObject, ShowTime + extraTime, onDone);
            }
        }
    }
}
