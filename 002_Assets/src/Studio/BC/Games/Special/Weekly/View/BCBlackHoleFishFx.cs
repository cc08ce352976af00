/*
 * Runs a timed black-hole effect for a special fish. Init sizes the "range" child to the effect's
 * diameter, records a real-time start and starts a coroutine. At intervals of
 * Data.TimeBetweenCheck the coroutine raises OnUpdateBlackHoleFx. Once Data.EffectDuration has
 * passed it raises OnCompleteFx and hands the object back to BCObjectPool as an effect.
 */
using System.Collections;
using System.Collections.Generic;
using Studio.BC;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class BCBlackHoleFishFxView : MonoBehaviour
{
    public System.Action<BCBlackHoleFishFxView> OnUpdateBlackHoleFx; //UPDATE TIME CO FISH TRONG MHINH, MOI LAN UPDATE DEU CHECK
    public System.Action<BCBlackHoleFishFxView> OnCompleteFx; //KHI KET THUC CA CO HIEU UNG
    public SpecialFishEffectData Data;

    private float beginTime;

    public void Init(SpecialFishEffectData data)
    {
        Transform trans = transform.Find("range");
        if (trans != null)
        {
            RectTransform rectTrans = trans.GetComponent<RectTransform>();
            // EffectValue is used as a radius; a value of 50 gives a 100×100 range rect.
            rectTrans.sizeDelta = new Vector2(data.EffectValue * 2, data.EffectValue * 2);
        }

        beginTime = Time.realtimeSinceStartup;
        Data = data;
        // The coroutine is started by name so that the StopCoroutine call using the same string
        // can match it.
        StartCoroutine("OnUpdateBlackHole");
    }

    IEnumerator OnUpdateBlackHole()
    {
        while (true)
        {
            if (!this)
                yield return null;

            #region Update Time Life Effect

            // The lifetime check comes before the wait, so completion is noticed up to one
            // TimeBetweenCheck late. With a 5 s duration and 0.5 s checks, it ends at the first
            // check at or after 5 s.
            if (Time.realtimeSinceStartup - beginTime >= Data.EffectDuration)
            {
                if (OnCompleteFx != null)
                    OnCompleteFx(this);

                StopCoroutine("OnUpdateBlackHole");
                BCObjectPool.Api.PushEffect(gameObject.name, gameObject);
                yield return null;
            }
            yield return new WaitForSeconds(Data.TimeBetweenCheck);

            #endregion

            #region Update effect

            // The update callback fires after each wait, once per interval, while the effect is
            // alive.
            if (OnUpdateBlackHoleFx != null)
                OnUpdateBlackHoleFx(this);

            #endregion
        }
    }
}
