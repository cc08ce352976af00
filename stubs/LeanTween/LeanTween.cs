// Stand-in for LeanTween's static API: tweens of position, scale, z rotation and plain values, and delayed calls, stepped each frame
// by the Unity stand-in's frame loop (linear eases; a tween of a destroyed GameObject ends without its callback).
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;
    static bool hooked;

    static LTDescr Add(GameObject gameObject, float time, Action<float> apply)
    {
        if (!hooked)
        {
            hooked = true;
            UnityStandIn.Player.BeforeUpdate += Update;
        }
        var tween = new LTDescr { id = ++lastId, gameObject = gameObject, hasGameObject = gameObject != null, time = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    static void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.hasGameObject && tween.gameObject == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.passed += Time.deltaTime;
            float ratio = tween.time <= 0f ? 1f : Mathf.Clamp01(tween.passed / tween.time);
            if (tween.apply != null) tween.apply(ratio);
            if (tween.onUpdateFloat != null) tween.onUpdateFloat(ratio);
            if (tween.onUpdateObject != null) tween.onUpdateObject(ratio);
            if (ratio < 1f) continue;
            tweens.Remove(tween);
            if (tween.onComplete != null) tween.onComplete();
        }
    }

    internal static void Reset() { tweens.Clear(); }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.position;
        return Add(gameObject, time, r => gameObject.transform.position = from + (to - from) * r);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.localScale;
        return Add(gameObject, time, r => gameObject.transform.localScale = from + (to - from) * r);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        var start = gameObject.transform.localEulerAngles;
        return Add(gameObject, time, r => gameObject.transform.localEulerAngles = new Vector3(start.x, start.y, start.z + (to - start.z) * r));
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, r => callOnUpdate(from + (to - from) * r));
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return delayedCall(null, delayTime, callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(gameObject, delayTime, null).setOnComplete(callback);
    }

    public static void cancel(int uniqueId)
    {
        tweens.RemoveAll(t => t.id == uniqueId);
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => t.hasGameObject && t.gameObject == gameObject);
    }

    public static LTSeq sequence(bool initSequence = true)
    {
        return new LTSeq();
    }
}
