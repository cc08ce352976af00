using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCDynamicImage : MonoBehaviour
    {
        public EnumDynamicImageType Type { get; set; }

        public void SetImage(string assetName, bool isNativeSize = false, Action onComplete = null, bool isHideWhileLoading = false)
        {
            throw new NotImplementedException();
        }

        public void SetFacebookAvatar(string facebookId)
        {
            throw new NotImplementedException();
        }
    }
}
