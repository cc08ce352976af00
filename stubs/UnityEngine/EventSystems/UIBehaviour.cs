// Stand-in for UnityEngine.EventSystems.UIBehaviour: the MonoBehaviour base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        bool isEnabled;

        /// <summary>Unity registers the graphic with its canvas here; the stand-in keeps whether it is active.</summary>
        protected virtual void OnEnable() { isEnabled = true; }
        protected virtual void OnDisable() { isEnabled = false; }
        public virtual bool IsActive() { return isEnabled; }
    }
}
