/*
 * Shows a notification badge on its GameObject and registers itself with BCNotifyController while
 * enabled. SetData stores the data and makes sure a badge child exists, either by adopting one
 * named "BigNotification" or by loading the big or normal prefab asynchronously. The badge is
 * shown unless IsHaveCondition is set; in that case it follows the flag last passed to
 * EnableCondition.
 */
using UnityEngine;
using Studio.BC;

namespace Studio.BC
{
    public class BCNotifyInstance : MonoBehaviour
    {
        public EnumNotifyType Type;
        public bool BigNotification = false;
        public bool IsHaveCondition = false;
        GameObject _notify = null;
        bool _enableCondition = false;
        public BCNotifyData Data;
        void OnEnable()
        {
            BCNotifyController.Api.OnAddInstance(this);
        }
        void OnDisable()
        {
            BCNotifyController.Api.OnRemoveInstance(this);
            if (_notify != null)
                DestroyObject(_notify);
        }
        public void SetData(BCNotifyData data)
        {
            Data = data;
            if (_notify == null)
            {
                // An existing badge is adopted as is, and this path returns before the visibility
                // rules below are applied.
                Transform notify = transform.Find("BigNotification");
                if (notify != null)
                {
                    _notify = notify.gameObject;
                    return;
                }
                BCCache.Api.GetEffectPrefabAsync(BigNotification ? "BigNotification" : "NormalNotification", go =>
                {
                    // Another call may already have set _notify while the prefab was loading, so
                    // the callback returns without instantiating a second badge.
                    if (_notify != null)
                        return;
                    _notify = Instantiate(go);
                    _notify.transform.SetParent(this.transform, false);
                    _notify.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                    // Named "BigNotification" whichever prefab was used, so the Find above adopts
                    // it later. SetAsFirstSibling makes the UI draw it first, behind the other
                    // children.
                    _notify.name = "BigNotification";
                    _notify.transform.SetAsFirstSibling();
                    if (!IsHaveCondition)
                    {
                        _notify.gameObject.SetActive(true);
                    }
                    else
                    {
                        _notify.gameObject.SetActive(_enableCondition);
                    }
                });
            }
            else
            {
                if (!IsHaveCondition)
                {
                    _notify.gameObject.SetActive(true);
                }
                else
                {
                    _notify.gameObject.SetActive(_enableCondition);
                }
            }
        }
        /// <summary>
        /// Records the flag. If the badge is visible, it is toggled directly; otherwise SetData
        /// reruns with the current Data to create the badge or reapply the new flag.
        /// </summary>
        public void EnableCondition(bool isEnable)
        {
            _enableCondition = isEnable;
            if (_notify != null && _notify.gameObject.activeSelf)
                _notify.gameObject.SetActive(isEnable);
            else
                SetData(Data);
        }
        /// <summary>
        /// Clears Data and destroys children named after either prefab; Unity removes them at the
        /// end of the frame.
        /// </summary>
        public void Reset()
        {
            Data = null;
            foreach (Transform t in transform)
            {
                if (t.name == "BigNotification" || t.name == "NormalNotification")
                    Destroy(t.gameObject);
            }
        }
    }
}
