/*
 * The Image component is found on first use and cached. SetImage loads its sprite synchronously
 * from Resources, so everything finishes, onComplete included, before it returns.
 * SetFacebookAvatar asks the Facebook Graph API for the picture, and the sprite is set only when
 * the answer arrives. Type is only stored by this class.
 */
using System;
using System.Collections;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>An Image whose sprite is chosen at run time: art by name from Sprites/, or a Facebook user's picture.</summary>
    public class BCDynamicImage : MonoBehaviour
    {
        /// <summary>
        /// {0} is replaced with the user's Facebook ID.
        /// </summary>
        const string FacebookPictureQuery = "/{0}/picture?type=large";

        public EnumDynamicImageType Type { get; set; }

        Image _image;

        Image Image
        {
            get
            {
                // Unity's null check is also true for a destroyed component, so a missing Image is
                // looked up again on the next access.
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
                // Because the load is synchronous, hiding the image and showing it again happen
                // within this one call.
                Image.enabled = false;
            }
            Sprite sprite = Resources.Load<Sprite>("Sprites/" + assetName);
            if (sprite == null)
            {
                DebugX.LogWarning("BCDynamicImage: no sprite " + assetName);
            }
            // A missing sprite sets the sprite to null, which clears the previous picture.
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
            // The old picture is cleared first, so a failed or slow request never leaves another
            // user's avatar showing.
            Image.sprite = null;
            if (string.IsNullOrEmpty(facebookId))
            {
                DebugX.LogWarning("BCDynamicImage: no facebook id for the avatar");
                return;
            }
            FB.API(string.Format(FacebookPictureQuery, facebookId), HttpMethod.GET, result =>
            {
                if (!string.IsNullOrEmpty(result.Error) || result.Texture == null)
                {
                    DebugX.LogWarning("BCDynamicImage: facebook avatar " + facebookId + " failed: " + result.Error);
                    return;
                }
                // The sprite covers the whole downloaded texture, with its pivot at the centre.
                Image.sprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
            });
        }
    }
}
