// Stand-in for UnityEngine.UI.Outline: an outline effect on a graphic; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Outline : UIBehaviour { }
}
