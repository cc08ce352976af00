using System;
using UnityEngine;

namespace Studio.Resource2D
{
    public class GRImage : AGameResource
    {
        public Texture2D Texture;
        public byte[] ByteDatas;
        public int RamCost;
        public Action<Texture2D> onComplete;

        public override GRType type
        {
            get { return GRType.Image; }
        }

        /// <summary>The texture, a blank one of the image's name until its data is loaded into it.</summary>
        public Texture2D CreateTempTexture()
        {
            if (Texture == null)
                Texture = new Texture2D(2, 2) { name = id };
            return Texture;
        }
    }
}
