// Stand-in for Unity's coroutine types: Coroutine, the yield instructions and AsyncOperation, stepped by UnityStandIn.Player.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        float resumeAt;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame { get { return waitingOn is WaitForEndOfFrame; } }

        internal bool Ready
        {
            get
            {
                switch (waitingOn)
                {
                    case null: return true;
                    case WaitForSeconds _: return Time.time >= resumeAt;
                    case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= resumeAt;
                    case CustomYieldInstruction c: return !c.keepWaiting;
                    case Coroutine co: return co.finished;
                    case AsyncOperation op: return op.isDone;
                    default: return true;
                }
            }
        }

        /// <summary>Runs the routine to its next yield that waits.</summary>
        internal void Step()
        {
            waitingOn = null;
            while (!finished && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished) return;
                if (!more) { stack.Pop(); continue; }
                var current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingOn = current;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                else if (current is WaitForSecondsRealtime r) resumeAt = Time.realtimeSinceStartup + r.waitTime;
                if (current is CustomYieldInstruction || current is Coroutine || current is AsyncOperation)
                {
                    if (Ready) continue;
                }
                return;
            }
            if (stack.Count == 0) Stop();
        }

        internal void Stop()
        {
            finished = true;
            stack.Clear();
            owner.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        /// <summary>
        /// In this stub Reset throws NotSupportedException, unlike Unity, where
        /// CustomYieldInstruction.Reset does nothing.
        /// </summary>
        public virtual void Reset() { throw new NotSupportedException(); }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        /// <summary>
        /// In this stub, a handler added after Complete has run is never called, unlike Unity,
        /// which calls it at once when the operation is already done.
        /// </summary>
        public event Action<AsyncOperation> completed;
        public bool isDone { get { return done; } }
        public float progress { get; internal set; }

        internal void Complete()
        {
            if (done) return;
            done = true;
            progress = 1f;
            completed?.Invoke(this);
        }
    }
}
