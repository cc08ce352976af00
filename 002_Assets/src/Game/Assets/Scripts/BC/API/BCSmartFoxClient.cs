using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCSmartFoxClient : MonoBehaviour
    {
        public Action<int> OnConnectionRetryAction;

        public Action OnConnectionResumAction;

        public Action<int> OnPingPongAction;

        public void RegisterDispatchEvent(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect)
        {
            throw new NotImplementedException();
        }

        public void LogOut()
        {
            throw new NotImplementedException();
        }

        public void Disconnect()
        {
            throw new NotImplementedException();
        }
    }
}
