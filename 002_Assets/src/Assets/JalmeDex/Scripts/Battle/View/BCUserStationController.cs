using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCUserStationController : MonoBehaviour
    {
        public RectTransform GunRect;
        public RectTransform GunRootRect;
        public RectTransform GunGoldTextRect;

        public void StationPosInit(int stationId)
        {
            throw new NotImplementedException();
        }
    }
}
