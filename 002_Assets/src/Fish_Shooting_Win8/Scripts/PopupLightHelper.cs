/*
 * Adds a light decoration behind a popup. On enable it picks the big or small style from the popup
 * Image's sprite. Init then reuses or instantiates the __popupLight child, places it first under
 * the popup and toggles its bigLight child by Type. The light is destroyed along with the popup.
 */
using DG.Tweening;
using Studio;
using Studio.BC;
using System;
using UnityEngine;
using UnityEngine.UI;

public enum EnumPopupLightType
{
    SmallLight,
    BigLight
}

public class PopupLightHelper : MonoBehaviour
{
    GameObject bigLight;
    GameObject _popupLight = null;

    public EnumPopupLightType Type = EnumPopupLightType.SmallLight;

    void Awake()
    {
        // Renamed before Destroy because Destroy is deferred to the end of the frame, and
        // transform.Find in Init would otherwise still return this child.
        Transform __popupLight = transform.Find("__popupLight");
        if (__popupLight != null)
        {
            __popupLight.name = "__popupLightDestroy";
            Destroy(__popupLight.gameObject);
        }
    }

    void OnEnable()
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            // Only this sprite name selects BigLight; without an Image component, the Type set in
            // the inspector is kept.
            if (image.sprite != null && image.sprite.name.Equals("box_192x173x161x166"))
                Type = EnumPopupLightType.BigLight;
            else
                Type = EnumPopupLightType.SmallLight;
        }

        // Passes false so an existing light is still re-parented and reloaded with the new Type.
        Init(false);
    }
    public void Init(bool isCheckExist = true)
    {
        if (isCheckExist && _popupLight != null)
        {
            return;
        }
        if (_popupLight == null)
        {
            Transform __popupLight = transform.Find("__popupLight");
            if (__popupLight == null)
            {
                GameObject popupLightPrefab = Resources.Load<GameObject>("__popupLight");
                if (popupLightPrefab != null)
                {
                    _popupLight = Instantiate<GameObject>(popupLightPrefab);
					// Copies the prefab name to drop the "(Clone)" suffix that Instantiate adds,
					// so later Find("__popupLight") calls match it.
					_popupLight.name = popupLightPrefab.name;
                }
            }
            else
            {
                _popupLight = __popupLight.gameObject;
            }
        }

        if (_popupLight == null)
            return;
        _popupLight.transform.SetParent(transform, false);
        _popupLight.transform.SetAsFirstSibling();

        // The prefab must contain a child named bigLight; otherwise Find returns null and reading
        // gameObject throws.
        bigLight = _popupLight.transform.Find("bigLight").gameObject;

        ReloadLight();
    }

    void OnDestroy()
    {
        if (_popupLight != null)
        {
            Destroy(_popupLight.gameObject);
        }
    }

    

    /// <summary>
    /// Call after changing Type to apply it; it does nothing before Init has found bigLight.
    /// </summary>
    public void ReloadLight()
    {
        if (bigLight == null)
            return;
        bigLight.SetActive(Type == EnumPopupLightType.BigLight);
    }
}
