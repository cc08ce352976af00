using System.Collections;
using UnityEngine;

namespace Studio
{
    /// <summary>Hidden MonoBehaviour that runs the coroutines of code that has none of its own (Timer, BCCache); kept across scene loads.</summary>
    public class CoroutineHost : MonoBehaviour
    {
        static CoroutineHost _api;

        public static CoroutineHost Api
        {
            get
            {
                if (_api == null)
                {
                    var go = new GameObject("_CoroutineHost");
                    go.hideFlags = HideFlags.HideAndDontSave;
                    DontDestroyOnLoad(go);
                    _api = go.AddComponent<CoroutineHost>();
                }
                return _api;
            }
        }

        public static Coroutine Run(IEnumerator routine)
        {
            return Api.StartCoroutine(routine);
        }
    }
}
