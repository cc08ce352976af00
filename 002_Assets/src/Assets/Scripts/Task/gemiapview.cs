using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class gemiapview : BaseView
    {
        public void Init(GameObject go, int unit, Action onCloseAction)
        {
            throw new NotImplementedException();
        }
    }
}
