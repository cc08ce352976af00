using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCLightFishFxView : MonoBehaviour
    {
        public void Init(GameObject fromFish, GameObject toFish)
        {
            throw new NotImplementedException();
        }
    }
}
