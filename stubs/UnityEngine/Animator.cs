// Stand-in for UnityEngine.Animator and Animation: nothing is animated; the state played and the triggers set are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The state last played, and the triggers set since.</summary>
        public string CurrentState;
        public readonly List<string> Triggers = new List<string>();

        public void Play(string stateName)
        {
            CurrentState = stateName;
            Triggers.Clear();
        }

        public void SetTrigger(string name) { Triggers.Add(name); }
    }

    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }
}
