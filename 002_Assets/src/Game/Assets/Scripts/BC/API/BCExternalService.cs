using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCExternalService : BCBaseService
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

        /// <summary>Connects to the server at ip:port and logs in to the zone with the web login token; success comes as GET_USER_INFO.</summary>
        public void LoginRaw(string ip, int port, string zone, int serverId)
        {
            LoginSmartFox(ip, port, BCModel.Api.AccountInfo.BaseUserName, BCModel.Api.AccountInfo.LoginToken, serverId, zone, BCConfig.Api.M_Language, BCConfig.Api.M_VersionCode);
        }
    }
}
