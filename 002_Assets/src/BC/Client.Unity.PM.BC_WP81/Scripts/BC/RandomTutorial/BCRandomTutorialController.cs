/*
 * Periodically shows a random registered hint. BCRandomTutorial instances add and remove
 * themselves through the lazily created Api instance. StartTutorial resets a counter and starts a
 * chain of coroutines. After each RandomTutorialDelayTime wait, the chain picks one registered
 * hint at random while the counter is below RandomTutorialMaxTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCRandomTutorialController : MonoBehaviour
    {
        private static BCRandomTutorialController _api;
        public static BCRandomTutorialController Api
        {
            get
            {
                if (_api == null)
                {
                    // Built on demand with DontDestroyOnLoad, so the controller and its
                    // registrations survive scene loads.
                    GameObject go = new GameObject("_BCRandomTutorialController");
                    _api = go.AddComponent<BCRandomTutorialController>();
                    DontDestroyOnLoad(go);
                }
                return _api;
            }
        }
        List<BCRandomTutorial> _listTutorial = null;
        public List<BCRandomTutorial> ListTutorial
        {
            get
            {
                if (_listTutorial == null)
                    _listTutorial = new List<BCRandomTutorial>();
                return _listTutorial;
            }
        }
        int _randomTutorialTimes = 0;
        public void StartTutorial()
        {
            _randomTutorialTimes = 0;
            StartCoroutine(ShowTutorial());
        }
        /// <summary>
        /// Each pass waits, then, if under the limit, shows one hint and starts the next pass. With
        /// defaults of 10 s and 3 showings, hints appear at about 10, 20 and 30 s, and the fourth
        /// wait ends the chain. The counter still advances when no hint is registered.
        /// </summary>
        public IEnumerator ShowTutorial()
        {
            yield return new WaitForSeconds(BCConfig.Api.RandomTutorialDelayTime);
            if (_randomTutorialTimes < BCConfig.Api.RandomTutorialMaxTime)
            {
                if (ListTutorial != null && ListTutorial.Count > 0)
                {
                    // Random.Range with int arguments excludes the upper bound, so index runs from
                    // 0 to Count-1.
                    int index = Random.Range(0, ListTutorial.Count);
                    ListTutorial[index].ShowTutorial();
                }
                _randomTutorialTimes++;
                StartCoroutine(ShowTutorial());
            }
        }
        public void AddTutorial(BCRandomTutorial tutorial)
        {
            if (!ListTutorial.Contains(tutorial))
                ListTutorial.Add(tutorial);
        }
        public void RemoveTutorial(BCRandomTutorial tutorial)
        {
            BCRandomTutorial t = ListTutorial.Find(x => x == tutorial);
            if (t != null)
                ListTutorial.Remove(t);
        }
    }
}
