using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCViewLayer : MonoBehaviour
    {
        public void Show(string viewName, Action<GameObject> onShowCompleted = null, bool isAnimation = false, Transform parent = null, bool isCache = false, bool isFront = false, bool isHideOthers = false)
        {
            throw new NotImplementedException();
        }

        public void Show(GameObject view)
        {
            throw new NotImplementedException();
        }

        public void Hide(string viewName)
        {
            throw new NotImplementedException();
        }

        public void Hide(bool isAnimation, bool isDestroy)
        {
            throw new NotImplementedException();
        }
    }
}
