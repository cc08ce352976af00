/*
 * Each time it is enabled, sets the UiParticles material on this object by language: VNTexture
 * when M_Language is "vn", otherwise ENTexture. Objects without UiParticles are left alone.
 */
using UnityEngine;
using UiParticles;
using Studio.BC;

namespace Studio.BC
{
    public class BCTextureController : MonoBehaviour
    {
        public Material VNTexture;
        public Material ENTexture;

        void OnEnable()
        {
            var p = gameObject.GetComponent<UiParticles.UiParticles>();
            if (p != null)
            {
                if (BCConfig.Api.M_Language == "vn")
                    p.material = VNTexture;
                else
                    p.material = ENTexture;
            }
        } 
    }
}
