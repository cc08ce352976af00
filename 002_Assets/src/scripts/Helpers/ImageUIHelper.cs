using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class ImageUIHelper : MonoBehaviour
    {
        public void SetSprite(string spriteName, bool isNativeSize = false)
        {
            throw new NotImplementedException();
        }
    }
}
