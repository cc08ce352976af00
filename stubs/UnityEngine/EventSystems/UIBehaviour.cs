// Stand-in for UnityEngine.EventSystems.UIBehaviour: the MonoBehaviour base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>Unity registers the graphic with its canvas here; the stand-in draws nothing, so there is nothing to register.</summary>
        protected virtual void OnEnable() { }
        /// <summary>Counterpart of OnEnable: nothing registered, nothing to remove.</summary>
        protected virtual void OnDisable() { }
    }
}
