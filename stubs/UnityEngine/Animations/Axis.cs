// Stand-in for UnityEngine.Animations: the namespace the code imports (no member of it is called); Axis as Unity's constraints use it.
using System;

namespace UnityEngine.Animations
{
    [Flags]
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
