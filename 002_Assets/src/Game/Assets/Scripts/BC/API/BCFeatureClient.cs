/*
 * Lazily created singleton SmartFox client on a GameObject kept across scene loads; it adds
 * nothing to BCSmartFoxClient beyond this access point.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCFeatureClient : BCSmartFoxClient
    {
        private static BCFeatureClient _api = null;
        public static BCFeatureClient Api
        {
            get
            {
                if (_api == null)
                {
                    GameObject newObj = new GameObject("_BCFeatureClient");
                    _api = newObj.AddComponent<BCFeatureClient>();
                    DontDestroyOnLoad(newObj);
                }
                return _api;
            }
        }
    }
}
