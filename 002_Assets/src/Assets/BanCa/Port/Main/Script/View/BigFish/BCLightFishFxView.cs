/*
 * Stretches and turns this effect so it spans the line from one fish to another, then returns it
 * to the effect pool after ShowTime seconds.
 */
using System;
using UnityEngine;

namespace Studio.BC
{
    public class BCLightFishFxView : MonoBehaviour
    {
        public float ShowTime = 0.3f;

        /// <summary>A bolt from one fish to the other for ShowTime seconds.</summary>
        public void Init(GameObject fromFish, GameObject toFish)
        {
            Vector3 from = fromFish.transform.position, to = toFish.transform.position;
            transform.position = (from + to) / 2f;
            // For fish at (0,0) and (3,4) the effect sits at (1.5,2), is 5 units wide, and is
            // turned atan2(4,3), about 53 degrees.
            transform.localScale = new Vector3((to - from).magnitude, 1f, 1f);
            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg);
            StartCoroutine(BCObjectPool.Api.DelayPushEffect(ShowTime, name, gameObject));
        }
    }
}
