using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCChatClient : BCSmartFoxClient
    {
        private static BCChatClient _api = null;
        public static BCChatClient Api
        {
            get
            {
                if (_api == null)
                {
                    GameObject newObj = new GameObject("_BCChatClient");
                    _api = newObj.AddComponent<BCChatClient>();
                    DontDestroyOnLoad(newObj);
                }
                return _api;
            }
        }

        public void Init()
        {
            throw new NotImplementedException();
        }
    }
}
