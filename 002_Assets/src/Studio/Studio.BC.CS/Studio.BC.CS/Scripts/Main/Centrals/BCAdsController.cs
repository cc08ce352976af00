using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCAdsController : MonoBehaviour
    {
        public void ShowAds()
        {
            throw new NotImplementedException();
        }
    }
}
