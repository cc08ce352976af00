using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCMailView : BaseView
    {
        public void SetData(List<MailItemData> mailItems, Vector3 playerInfoPos)
        {
            throw new NotImplementedException();
        }
    }
}
