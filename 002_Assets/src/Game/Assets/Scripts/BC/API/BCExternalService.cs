using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public partial class BCExternalService : BCBaseService
    {
        private static BCExternalService _api;

        public static BCExternalService Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new BCExternalService();
                }

                return _api;
            }
        }

        public override void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect, Action<string, Dictionary<string, object>> onWebResponse = null, Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            throw new NotImplementedException();
        }

        public void LoginRaw(string ip, int port, string zone, int serverId)
        {
            throw new NotImplementedException();
        }
    }
}
