// Stand-in for the UiParticles package: the UI graphic that shows a particle system, with its material; nothing is drawn.
using UnityEngine.UI;

namespace UiParticles
{
    public class UiParticles : Graphic
    {
    }
}
