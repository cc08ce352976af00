using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>An Image whose sprite is chosen at run time: art by name from Sprites/, or a Facebook user's picture.</summary>
    public partial class BCDynamicImage : MonoBehaviour
    {
        const string FacebookPictureUrl = "https://graph.facebook.com/{0}/picture?type=large";

        public EnumDynamicImageType Type { get; set; }

        Image _image;

        Image Image
        {
            get
            {
                if (_image == null)
                {
                    _image = GetComponent<Image>();
                }
                return _image;
            }
        }

        public void SetImage(string assetName, bool isNativeSize = false, Action onComplete = null, bool isHideWhileLoading = false)
        {
            if (isHideWhileLoading)
            {
                Image.enabled = false;
            }
            Sprite sprite = Resources.Load<Sprite>("Sprites/" + assetName);
            if (sprite == null)
            {
                DebugX.LogWarning("BCDynamicImage: no sprite " + assetName);
            }
            Image.sprite = sprite;
            if (isNativeSize)
            {
                Image.SetNativeSize();
            }
            if (isHideWhileLoading)
            {
                Image.enabled = true;
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public void SetFacebookAvatar(string facebookId)
        {
            Image.sprite = null;
            if (string.IsNullOrEmpty(facebookId))
            {
                DebugX.LogWarning("BCDynamicImage: no facebook id for the avatar");
                return;
            }
            if (!gameObject.activeInHierarchy)
            {
                DebugX.LogWarning("BCDynamicImage: inactive, facebook avatar " + facebookId + " not loaded");
                return;
            }
            StopAllCoroutines();
            StartCoroutine(LoadFacebookAvatar(facebookId));
        }

        IEnumerator LoadFacebookAvatar(string facebookId)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(string.Format(FacebookPictureUrl, facebookId)))
            {
                yield return request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success)
                {
                    DebugX.LogWarning("BCDynamicImage: facebook avatar " + facebookId + " failed: " + request.error);
                    yield break;
                }
                Texture2D texture = new Texture2D(2, 2);
                if (!texture.LoadImage(request.downloadHandler.data))
                {
                    DebugX.LogWarning("BCDynamicImage: facebook avatar " + facebookId + " is not an image");
                    yield break;
                }
                Image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }
    }
}
