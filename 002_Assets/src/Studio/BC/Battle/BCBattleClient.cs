/*
 * Lazily creates the battle server's SmartFox client on its own GameObject, kept across scene
 * loads so its Update keeps pumping events.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCBattleClient : BCSmartFoxClient
    {
        private static BCBattleClient _api = null;
        public static BCBattleClient Api
        {
            get
            {
                if (_api == null)
                {
                    GameObject newObj = new GameObject("_BCBattleClient");
                    _api = newObj.AddComponent<BCBattleClient>();
                    DontDestroyOnLoad(newObj);
                }
                return _api;
            }
        }
    }
}
