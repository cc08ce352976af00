/*
 * Sets the texture of a UI particle material at startup: the Vietnamese texture when the
 * configured language is exactly "vn", and the English one otherwise.
 */
using Studio.BC;
using UiParticles;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCFishParadeController : MonoBehaviour
    {
        public Texture vnTexture;
        public Texture enTexture;
        public UiParticles.UiParticles materials;

        void Start()
        {
            if (BCConfig.Api.M_Language == "vn")
            {
                materials.material.mainTexture = vnTexture;
            }
            else
            {
                materials.material.mainTexture = enTexture;
            }
        }
    }
}
