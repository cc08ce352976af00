/*
 * Shows a gift item moving across the table. InitItem takes the item's image and name from the
 * config by shop ID, places it at startPos and tweens it to targetPos.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>A gift flying from the giver's avatar to the taker's, then back to the pool.</summary>
    public class OtherUserGiftItemVisible : MonoBehaviour
    {
        public BCDynamicImage ItemImage;
        public Text ItemName;
        public float FlyTime = 1.5f;

        public void InitItem(int shopId, int fromStationId, int toStationId, Vector3 startPos, Vector3 targetPos)
        {
            ConsumableItemData item = BCCache.Api.DataConfig.ListConsumable[shopId];
            ItemImage.SetImage(item.Asset);
            ItemName.text = item.GetName();
            transform.position = startPos;
            // When the FlyTime tween completes, the object goes back to the pool under
            // GiftItemUserVisible.
            LeanTween.move(gameObject, targetPos, FlyTime).setOnComplete(() => BCObjectPool.Api.PushEffect("GiftItemUserVisible", gameObject));
        }
    }
}
