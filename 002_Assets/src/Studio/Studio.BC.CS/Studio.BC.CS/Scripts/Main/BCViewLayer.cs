/*
 * Keeps views by name under this layer, loading each prefab from Resources under Prefabs/Views on
 * its first show and reusing that instance afterwards. Show either reactivates the cached view and
 * brings it to the front, or instantiates and caches a new one. In single mode, or when the caller
 * asks, the other views are hidden first. Both Show overloads end in OnShown, which starts the
 * loading indicator for a view still preloading and then runs the caller's callback. The string
 * Hide turns one view off, and the two-argument Hide turns off or destroys every view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCViewLayer : MonoBehaviour
    {
        private const string ViewPath = "Prefabs/Views/";

        // Main and Battle show one view at a time; the other layers stack their views.
        public bool IsSingle;

        private readonly Dictionary<string, GameObject> _views = new Dictionary<string, GameObject>();

        public void Show(string viewName, Action<GameObject> onShowCompleted = null, bool isAnimation = false, Transform parent = null, bool isCache = false, bool isFront = false, bool isHideOthers = false)
        {
            GameObject view;
            // A cached entry whose GameObject was destroyed compares equal to null here, so it
            // falls through to the load path and gets replaced.
            if (_views.TryGetValue(viewName, out view) && view != null)
            {
                if (IsSingle || isHideOthers)
                {
                    HideOthers(view);
                }
                // Moving the view to the last sibling draws it above the others in the layer.
                view.transform.SetAsLastSibling();
                view.SetActive(true);
            }
            else
            {
                GameObject prefab = Resources.Load<GameObject>(ViewPath + viewName);
                if (prefab == null)
                {
                    DebugX.LogError("BCViewLayer: no view " + ViewPath + viewName);
                    return;
                }
                if (IsSingle || isHideOthers)
                {
                    // Hiding happens before Instantiate, so the new view is never among the views
                    // hidden.
                    HideOthers(null);
                }
                // Without a parent the view goes under this layer; with a given parent it sits
                // there but is still cached by this layer.
                view = Instantiate(prefab, parent != null ? parent : transform);
                view.name = viewName;
                _views[viewName] = view;
                // A prefab saved inactive is switched on so that it shows and its OnEnable runs.
                if (!view.activeSelf)
                {
                    view.SetActive(true);
                }
            }
            OnShown(view, onShowCompleted);
        }

        public void Show(GameObject view)
        {
            if (IsSingle)
            {
                HideOthers(view);
            }
            // The view is keyed by its current name, so an earlier entry with the same name is
            // replaced.
            _views[view.name] = view;
            // Passing false keeps the view's local layout instead of its world position.
            view.transform.SetParent(transform, false);
            view.transform.SetAsLastSibling();
            view.SetActive(true);
            OnShown(view, null);
        }

        public void Hide(string viewName)
        {
            GameObject view;
            if (_views.TryGetValue(viewName, out view) && view != null && view.activeSelf)
            {
                view.SetActive(false);
            }
        }

        public void Hide(bool isAnimation, bool isDestroy)
        {
            foreach (GameObject view in _views.Values)
            {
                if (view == null)
                {
                    continue;
                }
                if (isDestroy)
                {
                    Destroy(view);
                }
                else if (view.activeSelf)
                {
                    view.SetActive(false);
                }
            }
            if (isDestroy)
            {
                // The cache is cleared after the loop because the dictionary cannot change while
                // it is being enumerated.
                _views.Clear();
            }
        }

        private void HideOthers(GameObject shown)
        {
            foreach (GameObject view in _views.Values)
            {
                if (view != null && view != shown && view.activeSelf)
                {
                    view.SetActive(false);
                }
            }
        }

        private void OnShown(GameObject view, Action<GameObject> onShowCompleted)
        {
            BaseView baseView = view.GetComponent<BaseView>();
            if (baseView != null && baseView.IsPreload && BCViewHelper.Api != null)
            {
                BCViewHelper.Api.ShowLoading();
            }
            if (onShowCompleted != null)
            {
                onShowCompleted(view);
            }
        }
    }
}
