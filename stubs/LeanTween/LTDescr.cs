// Stand-in for LeanTween's LTDescr: one tween's description (its id, ease and callbacks), set up through chained setters.
using System;
using UnityEngine;

public class LTDescr
{
    public int id;
    public LeanTweenType tweenType = LeanTweenType.linear;
    public Action<float> onUpdateFloat;
    public Action<object> onUpdateObject;
    public Action onComplete;
    internal GameObject gameObject;
    internal bool hasGameObject;
    internal float time, passed;
    internal Action<float> apply;

    public LTDescr setEase(LeanTweenType easeType)
    {
        tweenType = easeType;
        return this;
    }

    public LTDescr setEaseInBack()
    {
        tweenType = LeanTweenType.easeInBack;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    // The real LeanTween takes Action<float, object> here; the game calls it with Action<object>.
    public LTDescr setOnUpdateObject(Action<object> onUpdate)
    {
        onUpdateObject = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}
