// Stand-in for UnityEngine.Texture and Texture2D: size only (nothing is drawn).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int widthValue, heightValue;
        public virtual int width { get { return widthValue; } }
        public virtual int height { get { return heightValue; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            widthValue = width;
            heightValue = height;
        }
    }
}
