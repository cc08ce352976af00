// Host side of the UnityEvent stand-in: wires persistent calls as the editor does (used by the prefab loader and tests).
using UnityEngine;
using UnityEngine.Events;

namespace UnityStandIn
{
    public static class EventWiring
    {
        /// <summary>Adds a persistent call of target.methodName; argument is the editor's constant argument (null: none, or the event's own argument).</summary>
        public static void AddPersistentListener(UnityEventBase unityEvent, Object target, string methodName, string argument = null)
        {
            unityEvent.AddPersistentCall(target, methodName, argument);
        }
    }
}
