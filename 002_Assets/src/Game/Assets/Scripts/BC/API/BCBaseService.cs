using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public partial class BCBaseService
    {
        protected BCSmartFoxClient SFConnection;

        protected Dictionary<string, string> SecretKeys = new Dictionary<string, string>();

        public virtual void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect, Action<string, Dictionary<string, object>> onWebResponse = null, Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            throw new NotImplementedException();
        }

        public void SendWebRequest(Action<Dictionary<string, object>> onSuccess, string command, params object[] keyValuePairs)
        {
            BCWebService.Api.Send(command, keyValuePairs, onSuccess, null);
        }

        public void SendWebRequest(Action<Dictionary<string, object>> onSuccess, Action<Dictionary<string, object>> onError, string command, params object[] keyValuePairs)
        {
            BCWebService.Api.Send(command, keyValuePairs, onSuccess, onError);
        }

        protected void SendServerRequest(Action<Dictionary<string, object>> onComplete, string command, params object[] keyValuePairs)
        {
            throw new NotImplementedException();
        }

        protected void SendServerRequest(string command, params object[] keyValuePairs)
        {
            throw new NotImplementedException();
        }

        protected void LoginSmartFox(string ip, int port, string userName, string loginToken, int serverId, string zone, string language, string versionCode)
        {
            throw new NotImplementedException();
        }

        public bool IsConnected()
        {
            throw new NotImplementedException();
        }

        public void Disconnect()
        {
            throw new NotImplementedException();
        }
    }
}
