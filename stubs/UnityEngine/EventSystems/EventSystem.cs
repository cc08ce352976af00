// Stand-in for UnityEngine.EventSystems.EventSystem: the current one, and whether the pointer is over UI (set by the host).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (current == null) current = this;
        }

        protected override void OnDisable()
        {
            if (current == this) current = null;
            base.OnDisable();
        }

        public bool IsPointerOverGameObject() { return UnityStandIn.InputState.PointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return UnityStandIn.InputState.PointerOverUI; }
    }
}
