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
                    GameObject go = new GameObject("_BCRandomTutorialController");
                    _api = go.AddComponent<BCRandomTutorialController>();
                    DontDestroyOnLoad(go);
                }
                return _api;
            }
        }
        List<BCRandomTutorial> _dictTutorial = null;
        public List<BCRandomTutorial> DictTutorial
        {
            get
            {
                if (_dictTutorial == null)
                    _dictTutorial = new List<BCRandomTutorial>();
                return _dictTutorial;
            }
        }
        int _randomTutorialMaxTime = 0;
        public void StartTutorial()
        {
            _randomTutorialMaxTime = 0;
            StartCoroutine(ShowTutorial());
        }
        public IEnumerator ShowTutorial()
        {
            yield return new WaitForSeconds(BCConfig.Api.RandomTutorialDelayTime);
            if (_randomTutorialMaxTime < BCConfig.Api.RandomTutorialMaxTime)
            {
                if (DictTutorial != null && DictTutorial.Count > 0)
                {
                    int index = Random.Range(0, DictTutorial.Count);
                    DictTutorial[index].ShowTutorial();
                }
                _randomTutorialMaxTime++;
                StartCoroutine(ShowTutorial());
            }
        }
        public void AddTutorial(BCRandomTutorial tutorial)
        {
            if (!DictTutorial.Contains(tutorial))
                DictTutorial.Add(tutorial);
        }
        public void RemoveTutorial(BCRandomTutorial tutorial)
        {
            BCRandomTutorial t = DictTutorial.Find(x => x == tutorial);
            if (t != null)
                DictTutorial.Remove(t);
        }
    }
}
