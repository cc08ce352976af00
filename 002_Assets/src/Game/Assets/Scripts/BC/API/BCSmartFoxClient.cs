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

        protected Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse;
        protected Action<string, string> onDisconnect;

        public void RegisterDispatchEvent(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect)
        {
            this.onServerResponse = onServerResponse;
            this.onDisconnect = onDisconnect;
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
