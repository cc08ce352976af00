using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class OtherUserGiftItemVisible : MonoBehaviour
    {
        public void InitItem(int shopId, int fromStationId, int toStationId, Vector3 startPos, Vector3 targetPos)
        {
            throw new NotImplementedException();
        }
    }
}
