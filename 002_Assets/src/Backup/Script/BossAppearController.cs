/*
 * Shows a boss-appearance banner. SetData loads the fish image by asset name through
 * BCDynamicImage, resets both images to opaque white, and picks the Vietnamese or English texture
 * for the title particles. After one second it starts a fade, and Update then lowers both images'
 * alpha by 0.05 per frame while the root is visible, about 20 frames from opaque to transparent.
 */
using Studio.BC;
using UiParticles;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCBossAppearController : MonoBehaviour
    {
        public Image  RootImage;
        public Image  FishImage;
        public Texture vnTexture;
        public Texture enTexture;
        public UiParticles.UiParticles  TextBossMaterial;

        private bool isHiding = false;

        void Update()
        {
            if (isHiding)
            {
                if (RootImage.color.a > 0)
                {
                    RootImage.color -= new Color(0, 0, 0, 0.05f);
                    FishImage.color -= new Color(0, 0, 0, 0.05f);
                }
            }
        }
        
        public void SetData(string asset)
        {
            isHiding = false;
            // Needs a child named "Fish" whose first child has a BCDynamicImage; if either is
            // missing, this line throws.
            Transform fishImage = gameObject.transform.Find("Fish").gameObject.transform.GetChild(0);
            fishImage.GetComponent<BCDynamicImage>().Type = EnumDynamicImageType.Fish;
            fishImage.GetComponent<BCDynamicImage>().SetImage(asset);
            RootImage.color = new Color(1, 1, 1, 1);
            this.FishImage.color = new Color(1, 1, 1, 1);
            if (BCConfig.Api.M_Language == "vn")
            {
                TextBossMaterial.material.mainTexture = vnTexture;
            }
            else
            {
                TextBossMaterial.material.mainTexture = enTexture;
            }
            
            StartCoroutine(HideFishImage());
        }

        System.Collections.IEnumerator HideFishImage()
        {
            yield return new WaitForSeconds(1f);
            isHiding = true;
        }
    }
}
