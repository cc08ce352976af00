// Stand-in for UnityEngine's Color32: a byte colour, turned into a Color for real.
namespace UnityEngine
{
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255F, c.g / 255F, c.b / 255F, c.a / 255F); }
    }
}
