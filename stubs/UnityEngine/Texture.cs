// Stand-in for UnityEngine.Texture and Texture2D: size only (nothing is drawn or decoded).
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

        /// <summary>Nothing is decoded: a PNG's header gives the size, other data (blank art) keeps it.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null) return false;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                widthValue = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                heightValue = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return true;
        }
    }
}
