// Stand-in for UnityEngine.LayerMask: layer names to numbers (Unity's built-in layers plus those the host defines, UnityStandIn.Layers).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly Dictionary<string, int> names = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        /// <summary>-1 for a name that is not a layer, as in Unity.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && names.TryGetValue(layerName, out layer) ? layer : -1;
        }
        public static string LayerToName(int layer)
        {
            foreach (var pair in names) if (pair.Value == layer) return pair.Key;
            return string.Empty;
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
