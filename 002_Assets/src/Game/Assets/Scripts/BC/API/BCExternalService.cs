using System;
using System.Collections.Generic;
using UnityEngine;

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
            if (SFConnection == null)
            {
                GameObject go = new GameObject("_BCExternalClient");
                SFConnection = go.AddComponent<BCSmartFoxClient>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            SFConnection.RegisterDispatchEvent(onServerResponse, onDisconnect);
        }

        /// <summary>Connects to the server at ip:port and logs in to the zone with the web login token; success comes as GET_USER_INFO.</summary>
        public void LoginRaw(string ip, int port, string zone, int serverId)
        {
            LoginSmartFox(ip, port, BCModel.Api.AccountInfo.BaseUserName, BCModel.Api.AccountInfo.LoginToken, serverId, zone, BCConfig.Api.M_Language, BCConfig.Api.M_VersionCode);
        }
    }
}
