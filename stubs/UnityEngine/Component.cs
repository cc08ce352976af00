// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: messages by name in Unity's order, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return go.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { go.GetComponentsInChildren(includeInactive, result); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }

        internal override void DestroyNow()
        {
            if (isDestroyed) return;
            // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
            // refuses to destroy a Transform component, logs an error and leaves the object as it
            // is.
            if (this is Transform) { go.DestroyNow(); return; }
            if (this is Behaviour b && b.awakened)
            {
                if (b.running) b.Sleep();
                b.SendDestroy();
            }
            go.components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        internal bool awakened, running, started;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (isDestroyed || go == null || !go.Running) return;
                if (value) Wake(); else if (running) Sleep();
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && go != null && go.activeInHierarchy; } }

        /// <summary>Awake once, then OnEnable when enabled: what Unity does when the object starts running.</summary>
        internal void Wake()
        {
            if (!awakened)
            {
                awakened = true;
                UnityStandIn.Player.Register(this);
                Messages.Send(this, "Awake", null);
                if (isDestroyed || !go.Running) return;
            }
            if (enabledValue && !running)
            {
                running = true;
                Messages.Send(this, "OnEnable", null);
            }
        }

        internal void Sleep()
        {
            running = false;
            if (this is MonoBehaviour mb && !go.Running) mb.StopAllCoroutines();
            Messages.Send(this, "OnDisable", null);
        }

        internal void SendDestroy()
        {
            if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            isDestroyed = true;
            Messages.Send(this, "OnDestroy", null);
            UnityStandIn.Player.Unregister(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<UnityStandIn.Player.Invocation> invokes = new List<UnityStandIn.Player.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!isActiveAndEnabled && go != null && !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) throw new MissingMethodException(GetType().Name, methodName);
            // As Unity does, a method that is not a coroutine is simply called.
            var routine = m.Invoke(this, value == null ? null : new[] { value }) as IEnumerator;
            if (routine == null) return null;
            var co = StartCoroutine(routine);
            if (co != null) co.methodName = methodName;
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in coroutines.ToArray()) if (co.root == routine) co.Stop();
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var co in coroutines.ToArray()) if (co.methodName == methodName) co.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (var co in coroutines.ToArray()) co.Stop();
        }

        public void Invoke(string methodName, float time) { UnityStandIn.Player.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
    }

    /// <summary>Calls Unity messages by name, private or public, anywhere in the class chain.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            lock (cache)
            {
                if (cache.TryGetValue(key, out var found)) return found;
                MethodInfo m = null;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == name && candidate.GetParameters().Length == argCount && !candidate.IsGenericMethodDefinition) { m = candidate; break; }
                if (m == null && argCount == 1) m = Find(type, name, 0);
                return cache[key] = m;
            }
        }

        /// <summary>Calls the message; a thrown exception is logged as Unity does and the frame goes on.</summary>
        public static bool Send(MonoBehaviour target, string name, object arg)
        {
            var m = Find(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null && arg == null) m = Find(target.GetType(), name, 1);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine && target.go != null && target.go.Running) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        public static bool Send(Behaviour target, string name, object arg)
        {
            return target is MonoBehaviour mb && Send(mb, name, arg);
        }
    }
}
