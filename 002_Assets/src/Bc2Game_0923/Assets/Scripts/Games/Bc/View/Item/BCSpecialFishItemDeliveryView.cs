using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCSpecialFishItemDeliveryView : MonoBehaviour
    {
        public float AppearTime;

        public void Init(ItemData item, Vector3 targetPos, bool isShowQuantity, bool isScale = false)
        {
            throw new NotImplementedException();
        }
    }
}
