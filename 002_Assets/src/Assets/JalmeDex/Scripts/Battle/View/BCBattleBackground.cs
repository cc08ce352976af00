using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCBattleBackground : MonoBehaviour
    {
        public void BackgroundFadeAway(bool isFade)
        {
            gameObject.SetActive(!isFade);
        }
    }
}
