using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class OtherUserInfoView : MonoBehaviour
    {
        public void InitUserInfo(int userID, UserInDeskInfo userInfo, Dictionary<string, object> dataResponse)
        {
            throw new NotImplementedException();
        }
    }
}
