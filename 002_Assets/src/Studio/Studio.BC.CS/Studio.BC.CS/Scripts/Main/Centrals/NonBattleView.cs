using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class NonBattleView : MonoBehaviour
    {
        public void SetData(List<NonBattleData> data)
        {
            throw new NotImplementedException();
        }
    }
}
