// Stand-in for LeanTween's LTSeq (a sequence of tweens): the game only creates one and appends its completion callback,
// which runs once the (empty) sequence is over, on the next frame.
using System;

public class LTSeq
{
    public LTSeq append(Action callback)
    {
        LeanTween.delayedCall(0f, callback);
        return this;
    }
}
