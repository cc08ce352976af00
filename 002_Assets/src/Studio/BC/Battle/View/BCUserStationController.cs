using UnityEngine;

namespace Studio.BC
{
    /// <summary>The gun's parts at a seat: on the top stations the gun is turned over, its bullet value is kept upright.</summary>
    public class BCUserStationController : MonoBehaviour
    {
        public RectTransform GunRect;
        public RectTransform GunRootRect;
        public RectTransform GunGoldTextRect;

        public void StationPosInit(int stationId)
        {
            // At stations 0 and 1 the value text stays as it is. At stations 2 and up it is turned
            // 180° against the turned-over gun.
            GunGoldTextRect.localEulerAngles = new Vector3(0, 0, stationId < 2 ? 0 : 180);
        }
    }
}
