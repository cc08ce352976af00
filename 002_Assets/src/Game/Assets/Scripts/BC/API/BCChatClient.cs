/*
 * Singleton SmartFox client for chat, created on first read of Api on a GameObject kept across
 * scenes; Init connects it to the current server's chat endpoint.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Studio.BC
{
    public class BCChatClient : BCSmartFoxClient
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
                    // Kept across scene loads so later reads of Api find the same instance instead
                    // of creating a second one.
                    DontDestroyOnLoad(newObj);
                }
                return _api;
            }
        }

        /// <summary>Connects to the chat server of the current game server and logs in with the web login token.</summary>
        public void Init()
        {
            ExternalConnectionData chatServer = BCModel.Api.AccountInfo.CurrentServer.ChatServer;
            // An empty ip skips connecting with only a warning, leaving the chat client
            // unconnected.
            if (string.IsNullOrEmpty(chatServer.ip))
            {
                DebugX.LogWarning("BCChatClient: the server names no chat server");
                return;
            }

            ISFSObject loginParams = SFSObject.NewInstance();
            // Only the server id goes as a login parameter, unlike BCBaseService's login, which
            // also sends language and version code.
            loginParams.PutInt("serverId", chatServer.serverId);
            Connect(chatServer.ip, chatServer.port, chatServer.zone, BCModel.Api.AccountInfo.BaseUserName, BCModel.Api.AccountInfo.LoginToken, loginParams, null);
        }
    }
}
