/*
 * Provides a lazily created MonoBehaviour that survives scene loads. Code without a component of
 * its own can use it to start coroutines, instantiate or destroy objects, and attach LeanTween
 * callbacks and delayed calls. The first read of Inst creates a GameObject named
 * "_BCNonStaticHelper" and marks it DontDestroyOnLoad; later reads return the same component.
 */
using BestHTTP.SocketIO;
using Studio.BC;
using Studio.Resource2D;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;

public class BCNonStaticHelper :  MonoBehaviour
{
   static BCNonStaticHelper _inst;
   /// <summary>
   /// If the helper object has been destroyed, Unity's null check makes the next read create a new
   /// one.
   /// </summary>
   public static BCNonStaticHelper Inst
    {
        get
        {

            if (_inst == null)
            {
                GameObject gameObject = new GameObject("_BCNonStaticHelper");
                _inst = gameObject.AddComponent<BCNonStaticHelper>();
                DontDestroyOnLoad(gameObject);
            }

            return _inst;
        }
    }
    public void CallCourotine(IEnumerator cour)
    {
        StartCoroutine(cour  );
    }
    public void DestroyObject(GameObject go)
    {
        if (go != null)
        {
            UnityEngine.Object.DestroyObject(go);
        }
    }
    /// <summary>
    /// onCompleteAction runs only after the wrapped coroutine has finished.
    /// </summary>
    public void CallCourotine(IEnumerator cour, System.Action onCompleteAction)
    {
        StartCoroutine(CallCourotineHelper(cour, onCompleteAction) );
    }
    IEnumerator CallCourotineHelper(IEnumerator cour, System.Action onCompleteAction)
    {
        yield return cour;
        if (onCompleteAction != null)
        {
            onCompleteAction.Invoke();
        }
    }

    public GameObject InstantiateObj(GameObject go)
    {

        return Instantiate(go );
    }
    public void RegisterLeanTween(LTDescr lt, System.Action<float> onUpdateAction = null, System.Action onCompleteAction = null)
    {

        lt.setOnUpdate(onUpdateAction).setOnComplete(onCompleteAction);
    }

    public void RegisterLeanTweenAsObject(LTDescr lt, System.Action<object> onUpdateAction=null, System.Action onCompleteAction=null)
    {
        lt.setOnUpdateObject(onUpdateAction).setOnComplete(onCompleteAction);
    }

    /// <summary>
    /// The delayed call is tied to the helper's own object, so LeanTweenCancel also cancels it. The
    /// overload that takes go ties the call to that object instead.
    /// </summary>
    public void RegisterDelayCall(float delay, System.Action onCompleteAction=null)
    {

        LeanTween.delayedCall(this.gameObject, delay, onCompleteAction);

    }
    public void RegisterDelayCall(GameObject go, float delay, System.Action onCompleteAction = null)
    {

        LeanTween.delayedCall(go, delay, onCompleteAction);

    }
    public void LeanTweenCancel()
    {
        LeanTween.cancel(this.gameObject);
    }
    public LTSeq RegisterLeanTweenSeq()
    {
       return  LeanTween.sequence(true);
    }
    /// <summary>
    /// Appends the callback as the next step of the sequence, after the steps already added.
    /// </summary>
    public void RegisterLeanTweenSeq(LTSeq lt, System.Action onCompleteAction = null)
    {
        lt.append(onCompleteAction);
    }
    
}
