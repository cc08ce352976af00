// Stand-in for UnityEngine.LayerMask: layer names to numbers (Unity's built-in layers plus those the host defines, UnityStandIn.Player.DefineLayer).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly Dictionary<string, int> names = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>-1 for a name that is not a layer, as in Unity.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && names.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
