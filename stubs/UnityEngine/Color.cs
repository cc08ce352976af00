// Stand-in for UnityEngine's Color: plain math, computed for real.
namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        /// <summary>
        /// Unity's Color(r, g, b) constructor is absent here.
        /// </summary>
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1F, 1F, 1F, 1F); } }
        public static Color red { get { return new Color(1F, 0F, 0F, 1F); } }

        public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
    }
}
