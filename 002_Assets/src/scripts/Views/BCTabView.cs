using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCTabView : MonoBehaviour
    {
        public EnumFeature Type;
        public Action<BCTabView> OnClickAction;

        public void EnableSelected(bool isSelected)
        {
            throw new NotImplementedException();
        }
    }
}
