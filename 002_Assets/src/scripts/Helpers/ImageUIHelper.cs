/*
 * Loads a sprite by name from Resources/Sprites and sets it on this GameObject's Image, optionally
 * at the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>Sets the Image beside it to a sprite of Sprites/ by name.</summary>
    public class ImageUIHelper : MonoBehaviour
    {
        public void SetSprite(string spriteName, bool isNativeSize = false)
        {
            Image image = GetComponent<Image>();
            Sprite sprite = Resources.Load<Sprite>("Sprites/" + spriteName);
            if (sprite == null)
            {
                DebugX.LogWarning("ImageUIHelper: no sprite " + spriteName);
            }
            // A missing sprite is only warned about and still replaces the old one, so the Image
            // is left with no sprite.
            image.sprite = sprite;
            if (isNativeSize)
            {
                image.SetNativeSize();
            }
        }
    }
}
