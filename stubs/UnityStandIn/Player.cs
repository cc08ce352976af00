// The host side of the Unity stand-in: steps frames in Unity's order (not part of the Unity API; the Player program and tests drive it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Player
    {
        internal sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Queue<Action> posted = new Queue<Action>();

        /// <summary>Exceptions logged since the last Reset (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Runs each frame before the Updates, after input: physics and other engine work hook in here.</summary>
        public static event Action BeforeUpdate;

        /// <summary>Queues work from another thread to run at the start of the next frame.</summary>
        public static void Post(Action action) { lock (posted) posted.Enqueue(action); }

        internal static void Register(Behaviour b) { behaviours.Add(b); }
        internal static void Unregister(Behaviour b) { behaviours.Remove(b); }
        internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }
        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            var inv = new Invocation { target = target, method = method, at = Time.time + delay };
            target.invokes.Add(inv);
            invocations.Add(inv);
        }

        /// <summary>Steps one frame of deltaTime seconds (scaled by Time.timeScale).</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            while (true)
            {
                Action a;
                lock (posted) { if (posted.Count == 0) break; a = posted.Dequeue(); }
                Run(a);
            }
            Physics.Step();
            BeforeUpdate?.Invoke();
            var running = behaviours.ToArray();
            foreach (var b in running)
                if (!b.started && b.running && !b.isDestroyed && b.gameObject.Running)
                {
                    b.started = true;
                    Messages.Send(b, "Start", null);
                }
            Send(running, "Update");
            StepCoroutines(running, false);
            StepInvokes();
            Send(running, "LateUpdate");
            StepCoroutines(behaviours.ToArray(), true);
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    if (d.Key != null) Object.DestroyImmediate(d.Key);
                }
            InputState.EndFrame();
        }

        /// <summary>Steps frames until the given seconds of game time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (float t = 0; t < seconds; t += deltaTime) Step(deltaTime);
        }

        static void Send(Behaviour[] list, string message)
        {
            foreach (var b in list)
                if (b.started && b.running && !b.isDestroyed && b.gameObject.Running) Messages.Send(b, message, null);
        }

        static void StepCoroutines(Behaviour[] list, bool endOfFrame)
        {
            foreach (var b in list)
            {
                if (!(b is MonoBehaviour mb) || b.isDestroyed) continue;
                foreach (var co in mb.coroutines.ToArray())
                    if (!co.finished && co.WaitsForEndOfFrame == endOfFrame && co.Ready) co.Step();
            }
        }

        static void StepInvokes()
        {
            foreach (var inv in invocations.ToArray())
            {
                if (!inv.target.invokes.Contains(inv) || inv.target.isDestroyed) { invocations.Remove(inv); continue; }
                if (inv.at > Time.time) continue;
                invocations.Remove(inv);
                inv.target.invokes.Remove(inv);
                if (!Messages.Send(inv.target, inv.method, null))
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Destroys every object and clears the engine's state: a fresh start for the next scene or test.</summary>
        public static void Reset()
        {
            foreach (var root in GameObject.roots.ToArray()) root.DestroyNow();
            behaviours.Clear();
            invocations.Clear();
            destroys.Clear();
            lock (posted) posted.Clear();
            Errors.Clear();
            Application.QuitRequested = false;
            LeanTween.Reset();
            Time.Reset();
            InputState.Reset();
            UnityEngine.SceneManagement.SceneManager.Reset();
        }

        /// <summary>Names one of the project's own layers, as Unity's tag manager holds them.</summary>
        public static void DefineLayer(string name, int layer) { LayerMask.names[name] = layer; }

        /// <summary>The root GameObjects of the scene.</summary>
        public static IList<GameObject> Roots { get { return GameObject.roots.ToList(); } }
    }
}
