/*
 * Holds the logged-in account's identity, ad-view counters and selected game server, all filled
 * from a server response dictionary. Parse first picks the server block that matches the active
 * resource configuration and parses it into the lazily created CurrentServer. It then copies the
 * flat account fields.
 */
using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public class AccountInfo
    {
        public string BaseUserName = string.Empty;
        /// <summary>
        /// BasePassword, LoginUserName, FBAccessToken, FBTokenExpiredTime and UserLoginType are not
        /// touched by Parse, so they keep whatever other code assigns to them.
        /// </summary>
        public string BasePassword = string.Empty;
        public string Nick = string.Empty;
        public string Phone;
        public string CMND;
        public string Email;
        public string LoginUserName;
        public string LoginToken;
        public string FBAccessToken;
        public DateTime FBTokenExpiredTime;
        public string FBId;
        public bool IsSyncedFacebook;
        public int UserId;
        public float CountDownViewAd;
        public float TotalAdViewToday;
        public bool IsGetGiftUpdateInfo;
        public EnumUserType UserLoginType;

        private ServerData _currentServer;

        /// <summary>
        /// Created on first read, so callers never get null; Parse fills this same instance rather
        /// than replacing it.
        /// </summary>
        public ServerData CurrentServer
        {
            get
            {
                if (_currentServer == null)
                {
                    _currentServer = new ServerData();
                }
                return _currentServer;
            }
        }

        public AccountInfo()
        {
        }

        public AccountInfo(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            var serverData = new Dictionary<string, object>();

            // QC builds read the 'serverQCData' block, while Local, Dev and Online read
            // 'serverData'. Any other configuration value leaves serverData as the empty
            // dictionary created above.
            switch (BCConfig.Api.ResourceConfigType)
            {
                case EnumResourceConfigType.Local:
                case EnumResourceConfigType.Dev:
                    serverData = Utils.Get<Dictionary<string, object>>(data, "serverData");
                    break;
                case EnumResourceConfigType.QC:
                    serverData = Utils.Get<Dictionary<string, object>>(data, "serverQCData");
                    break;
                case EnumResourceConfigType.Online:
                    serverData = Utils.Get<Dictionary<string, object>>(data, "serverData");
                    break;
            }

            // Runs before the other fields so that CurrentServer.Id is already set when its battle
            // and chat configs copy the account's current server id.
            CurrentServer.Parse(serverData);
            BaseUserName = Utils.Get<string>(data, "username");
            LoginToken = Utils.Get<string>(data, "webServiceToken");
            IsSyncedFacebook = Utils.Get<bool>(data, "sync");
            UserId = Utils.Get<int>(data, "uid");
            Phone = Utils.Get<string>(data, "phone");
            CMND = Utils.Get<string>(data, "cmnd");
            Email = Utils.Get<string>(data, "email");
            Nick = Utils.Get<string>(data, "nick");
            FBId = Utils.Get<string>(data, "fbId");

            // The flag arrives as an integer and is turned into a bool by Utils.ToBool.
            IsGetGiftUpdateInfo = Utils.ToBool(Utils.Get<int>(data, "isGetGiftUpdateInfo"));

            CountDownViewAd = Utils.Get<float>(data, "countDownViewAd");
            TotalAdViewToday = Utils.Get<int>(data, "totalAdViewToday");
        }
    }
}
