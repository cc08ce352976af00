// Stand-in for UnityEngine.UI.Toggle: the code only passes toggles around and sets their interactable state.
namespace UnityEngine.UI
{
    public class Toggle : Selectable { }
}
