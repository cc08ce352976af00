// Stand-in for LeanTween's static API: starts, delays and cancels tweens (the frame-driven interpolation comes later).
using System;
using UnityEngine;

public class LeanTween
{
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        throw new NotImplementedException();
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        throw new NotImplementedException();
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        throw new NotImplementedException();
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        throw new NotImplementedException();
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        throw new NotImplementedException();
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        throw new NotImplementedException();
    }

    public static void cancel(int uniqueId)
    {
        throw new NotImplementedException();
    }

    public static void cancel(GameObject gameObject)
    {
        throw new NotImplementedException();
    }

    public static LTSeq sequence(bool initSequence = true)
    {
        throw new NotImplementedException();
    }
}
