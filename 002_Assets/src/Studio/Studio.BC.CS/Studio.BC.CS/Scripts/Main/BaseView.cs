using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BaseView : MonoBehaviour
    {
        public bool IsPreload;

        protected virtual void Awake()
        {
            throw new NotImplementedException();
        }

        protected virtual void OnEnable()
        {
            throw new NotImplementedException();
        }

        protected virtual void OnDisable()
        {
            throw new NotImplementedException();
        }

        public virtual void OnBackFunction()
        {
            throw new NotImplementedException();
        }

        public void Close(bool isAnimation = false, bool isDestroy = false)
        {
            throw new NotImplementedException();
        }

        public void OnPreloadComplete()
        {
            throw new NotImplementedException();
        }
    }
}
