// Stand-in for UnityEngine's Rect: plain math, computed for real.
namespace UnityEngine
{
    public struct Rect
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

        public Vector2 size { get { return new Vector2(m_Width, m_Height); } }
    }
}
