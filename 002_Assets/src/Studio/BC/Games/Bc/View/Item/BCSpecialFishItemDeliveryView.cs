using UnityEngine;

namespace Studio.BC
{
    public class BCSpecialFishItemDeliveryView : MonoBehaviour
    {
        public float AppearTime;
        public BCItemView ItemView;

        /// <summary>Shows the item and flies it to targetPos in AppearTime (shrinking with isScale), then back to the pool.</summary>
        public void Init(ItemData item, Vector3 targetPos, bool isShowQuantity, bool isScale = false)
        {
            ItemView.SetData(isShowQuantity, item, false, false, false);
            // Once the move ends, the object goes back to the pool under its own name. The
            // optional shrink runs over the same AppearTime.
            LeanTween.move(gameObject, targetPos, AppearTime).setOnComplete(() => BCObjectPool.Api.PushEffect(name, gameObject));
            if (isScale)
            {
                LeanTween.scale(gameObject, Vector3.zero, AppearTime);
            }
        }
    }
}
