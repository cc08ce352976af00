/*
 * Delays an action in scaled game time, using one lazily created shared Timer and a coroutine run
 * by CoroutineHost.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Studio
{
    public class Timer
    {
        static Timer _async;

        public static Timer Async
        {
            get { return _async ?? (_async = new Timer()); }
        }

        /// <summary>Runs the action on the frame loop once delaySeconds of game time have passed.</summary>
        public void Call(Action action, float delaySeconds)
        {
            if (action == null)
                return;
            CoroutineHost.Run(CallAfter(action, delaySeconds));
        }

        static IEnumerator CallAfter(Action action, float delaySeconds)
        {
            // A zero or negative delay still waits one frame, so the action never runs inside Call
            // itself.
            if (delaySeconds > 0f)
                yield return new WaitForSeconds(delaySeconds);
            else
                yield return null;
            action();
        }
    }
}
