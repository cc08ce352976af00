/*
 * A hint object that registers with BCRandomTutorialController while enabled and starts hidden.
 * When the controller picks it, it shows for RandomTutorialDurationTime seconds and then hides
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCRandomTutorial : MonoBehaviour
    {
        public GameObject TutorialObject;
        public Text2 TutorialText;
        void OnEnable()
        {
            BCRandomTutorialController.Api.AddTutorial(this);
            if (TutorialObject != null)
                TutorialObject.SetActive(false);
        }
        void OnDisable()
        {
            BCRandomTutorialController.Api.RemoveTutorial(this);
        }
        public void ShowTutorial()
        {
            if (TutorialObject != null)
            {
                TutorialObject.SetActive(true);
                StartCoroutine(OffTutorial());
            }
        }
        /// <summary>
        /// WaitForSeconds uses scaled time, so the display lasts longer when Time.timeScale is
        /// lowered and does not end while it is 0.
        /// </summary>
        IEnumerator OffTutorial()
        {
            yield return new WaitForSeconds(BCConfig.Api.RandomTutorialDurationTime);
            TutorialObject.SetActive(false);
        }
    }
}
