/*
 * Base of the panels and popups, which registers itself in BCViewHelper's back-view list while
 * enabled, unless it sits in the Main layer. A back action can then reach it through
 * OnBackFunction, which closes it by default. Close either destroys the view or hides it through
 * its layer. A view marked IsPreload starts the loading indicator when its layer shows it;
 * OnPreloadComplete clears the flag and hides the indicator.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BaseView : MonoBehaviour
    {
        public bool IsPreload;

        private BCViewLayer _layer;

        protected virtual void Awake()
        {
            _layer = GetComponentInParent<BCViewLayer>();
        }

        protected virtual void OnEnable()
        {
            if (BCViewHelper.Api != null && !IsInMainLayer())
            {
                BCViewHelper.Api.AddBackView(this);
            }
        }

        protected virtual void OnDisable()
        {
            if (BCViewHelper.Api != null)
            {
                BCViewHelper.Api.RemoveBackView(this);
            }
        }

        public virtual void OnBackFunction()
        {
            Close();
        }

        public void Close(bool isAnimation = false, bool isDestroy = false)
        {
            if (isDestroy)
            {
                Destroy(gameObject);
                return;
            }
            BCViewLayer layer = GetLayer();
            if (layer != null)
            {
                // layer.Hide only acts on a view cached under its name, so the SetActive call
                // below also covers a view that was not cached or has no layer.
                layer.Hide(gameObject.name);
            }
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        public void OnPreloadComplete()
        {
            IsPreload = false;
            if (BCViewHelper.Api != null)
            {
                BCViewHelper.Api.HideLoading();
            }
        }

        private BCViewLayer GetLayer()
        {
            if (_layer == null)
            {
                // The layer is searched for again if Awake found none, e.g. when the view was
                // placed under a layer later.
                _layer = GetComponentInParent<BCViewLayer>();
            }
            return _layer;
        }

        private bool IsInMainLayer()
        {
            BCViewLayer layer = GetLayer();
            return layer != null && layer == BCViewHelper.Api.Main;
        }
    }
}
