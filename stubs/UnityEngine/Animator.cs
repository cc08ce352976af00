// Stand-in for UnityEngine.Animator and Animation: playback comes in a later step.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName) { throw new NotImplementedException(); }
        public void SetTrigger(string name) { throw new NotImplementedException(); }
    }

    public sealed class Animation : Behaviour
    {
        public bool Play() { throw new NotImplementedException(); }
    }
}
