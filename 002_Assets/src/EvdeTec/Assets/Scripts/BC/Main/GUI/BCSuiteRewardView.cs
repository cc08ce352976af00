using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCSuiteRewardView : MonoBehaviour
    {
        public void SetData(List<ItemData> items)
        {
            throw new NotImplementedException();
        }
    }
}
