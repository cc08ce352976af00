using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCUserInfoFullView : MonoBehaviour
    {
        public void OpenFeature(EnumFeature feature)
        {
            throw new NotImplementedException();
        }
    }
}
