using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class ChangeSkinIngameView : MonoBehaviour
    {
        public void ShowErrorMessage(Dictionary<string, object> dataResponse)
        {
            throw new NotImplementedException();
        }

        public void BuySkinSuccess()
        {
            throw new NotImplementedException();
        }
    }
}
