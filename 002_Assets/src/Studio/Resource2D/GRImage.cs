using System;
using UnityEngine;

namespace Studio.Resource2D
{
    public partial class GRImage : AGameResource
    {
        public Texture2D Texture;
        public byte[] ByteDatas;
        public int RamCost;
        public Action<Texture2D> onComplete;

        public override GRType type
        {
            get { return GRType.Image; }
        }

        public Texture2D CreateTempTexture()
        {
            throw new NotImplementedException();
        }
    }
}
