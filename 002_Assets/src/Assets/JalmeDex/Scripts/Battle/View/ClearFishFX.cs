using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class ClearFishFX : MonoBehaviour
    {
        public void AddClearFishList(Dictionary<int, BCFish> clearFishList)
        {
            throw new NotImplementedException();
        }
    }
}
