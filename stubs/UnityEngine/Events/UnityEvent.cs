// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and persistent (serialized) calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call wired in the editor (here: by the prefab loader): a method of a target Object, found by name.</summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
        /// <summary>The constant argument the editor stores; null means "no argument" or "pass the event's argument".</summary>
        [SerializeField] internal string m_Argument;

        internal void Invoke(object[] eventArgs)
        {
            if (m_Target == null) return;
            MethodInfo method = null;
            for (var t = m_Target.GetType(); t != null && method == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == m_MethodName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { method = m; break; }
            // A method that is not found throws here, while Unity skips that persistent call.
            if (method == null) throw new MissingMethodException(m_Target.GetType().Name, m_MethodName);
            var ps = method.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var type = ps[0].ParameterType;
                if (m_Argument != null) args = new[] { ConvertArgument(m_Argument, type) };
                else if (eventArgs.Length == 1 && (eventArgs[0] == null || type.IsInstanceOfType(eventArgs[0]))) args = eventArgs;
                else args = new[] { type.IsValueType ? Activator.CreateInstance(type) : null };
            }
            method.Invoke(method.IsStatic ? null : m_Target, args);
        }

        static object ConvertArgument(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string methodName, string argument)
        {
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName, m_Argument = argument });
        }

        /// <summary>Persistent calls first, then runtime listeners, as Unity does.</summary>
        protected void InvokePersistent(object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray()) call.Invoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var l in listeners.ToArray()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}
