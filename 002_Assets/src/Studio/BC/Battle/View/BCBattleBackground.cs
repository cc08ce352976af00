/*
 * Hides the background while it fades away and shows it otherwise.
 */
using System;
using UnityEngine;

namespace Studio.BC
{
    public class BCBattleBackground : MonoBehaviour
    {
        public void BackgroundFadeAway(bool isFade)
        {
            gameObject.SetActive(!isFade);
        }
    }
}
