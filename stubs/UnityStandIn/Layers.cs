// Host side of LayerMask: the project's own layers (Unity's TagManager), defined by the host.
using UnityEngine;

namespace UnityStandIn
{
    public static class Layers
    {
        /// <summary>Names a user layer (8..31), as the project settings do.</summary>
        public static void Define(string name, int layer) { LayerMask.names[name] = layer; }
    }
}
