/*
 * Wraps one SmartFox connection in a MonoBehaviour. Connect opens it and logs in to a zone, and
 * Update pumps its events on Unity's main thread. Each extension response goes first to the oldest
 * callback waiting on that command, then to the handler set by RegisterDispatchEvent. Callbacks
 * wait in one FIFO queue per command, so answers are matched to requests by order alone. Failed
 * connects, refused logins and lost connections reach the onDisconnect handler as (event type,
 * reason), except a loss after LogOut.
 */
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;

namespace Studio.BC
{
    public class BCSmartFoxClient : MonoBehaviour
    {
        public Action<int> OnConnectionRetryAction;

        public Action OnConnectionResumeAction;

        public Action<int> OnPingPongAction;

        protected Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse;
        protected Action<string, string> onDisconnect;

        protected SmartFox sfs;

        /// <summary>
        /// Set by LogOut and cleared by Connect; while it is set, a lost connection is not
        /// reported.
        /// </summary>
        private bool _isLeaving;

        /// <summary>
        /// Callbacks waiting for an answer, one queue per command name, oldest first.
        /// </summary>
        private readonly Dictionary<string, Queue<Action<Dictionary<string, object>>>> _pendingCallbacks = new Dictionary<string, Queue<Action<Dictionary<string, object>>>>();

        public bool IsConnected
        {
            get { return sfs != null && sfs.IsConnected; }
        }

        public void RegisterDispatchEvent(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect)
        {
            this.onServerResponse = onServerResponse;
            this.onDisconnect = onDisconnect;
        }

        /// <summary>
        /// SmartFox holds its events until ProcessEvents is called; calling it here runs every
        /// listener below once per frame on the main thread, and without it no response or
        /// disconnect would be handled.
        /// </summary>
        void Update()
        {
            if (sfs != null)
            {
                sfs.ProcessEvents();
            }
        }

        /// <summary>Connects to ip:port and logs in to the zone; a previous connection is closed first without being reported.</summary>
        public void Connect(string ip, int port, string zone, string userName, string password, ISFSObject loginParams, Action onLoggedIn)
        {
            // Closing the old connection first removes its listeners and drops its pending
            // callbacks, so nothing from it reaches this session's handlers.
            Disconnect();
            _isLeaving = false;
            SmartFox connection = new SmartFox();
            // The listeners capture the local connection, so each one keeps working on the client
            // it was added to.
            connection.AddEventListener(SFSEvent.CONNECTION, (BaseEvent evt) =>
            {
                if ((bool)evt.Params["success"])
                {
                    DebugX.Log(name + " connected to " + ip + ":" + port + ", logging in to " + zone);
                    // Login is sent only once the socket is up, with loginParams as the request's
                    // extra data.
                    connection.Send(new LoginRequest(userName, password, zone, loginParams));
                }
                else
                {
                    DebugX.LogError(name + " cannot connect to " + ip + ":" + port + ": " + evt.Params["errorMessage"]);
                    // A failed connect is cleaned up and then reported like a loss, with the
                    // CONNECTION type.
                    Disconnect();
                    ReportDisconnect(SFSEvent.CONNECTION, ClientDisconnectionReason.UNKNOWN);
                }
            });
            connection.AddEventListener(SFSEvent.LOGIN, (BaseEvent evt) =>
            {
                DebugX.Log(name + " logged in to " + zone + " as " + evt.Params["user"]);
                if (onLoggedIn != null)
                {
                    onLoggedIn();
                }
            });
            connection.AddEventListener(SFSEvent.LOGIN_ERROR, (BaseEvent evt) =>
            {
                DebugX.LogError(name + " login to " + zone + " refused: " + evt.Params["errorMessage"]);
                Disconnect();
                ReportDisconnect(SFSEvent.LOGIN_ERROR, ClientDisconnectionReason.UNKNOWN);
            });
            // Listeners are added before sfs is set and Connect is called, so no event from this
            // connection is missed.
            connection.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            connection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            sfs = connection;
            connection.Connect(ip, port);
        }

        /// <summary>Sends an extension request; the answer (the next response with this cmd) goes to onComplete, then to onServerResponse.</summary>
        public void SendExtensionRequest(string cmd, ISFSObject data, Action<Dictionary<string, object>> onComplete)
        {
            // While disconnected, the request is dropped and onComplete never runs.
            if (!IsConnected)
            {
                DebugX.LogWarning(name + " not connected, request dropped: " + cmd);
                return;
            }

            // The callback is queued before sending, so the answer always finds it; a null
            // onComplete queues nothing, and the answer then goes only to onServerResponse.
            if (onComplete != null)
            {
                Queue<Action<Dictionary<string, object>>> queue;
                if (!_pendingCallbacks.TryGetValue(cmd, out queue))
                {
                    queue = new Queue<Action<Dictionary<string, object>>>();
                    _pendingCallbacks.Add(cmd, queue);
                }
                queue.Enqueue(onComplete);
            }

            sfs.Send(new ExtensionRequest(cmd, data));
        }

        private void OnExtensionResponse(BaseEvent evt)
        {
            string cmd = (string)evt.Params["cmd"];
            ISFSObject sfsData = (ISFSObject)evt.Params["params"];
            // The SFSObject goes through JSON into a dictionary; a null result becomes an empty
            // dictionary, so handlers never get null.
            Dictionary<string, object> data = Utils.JsonToDictionary(sfsData.ToJson()) ?? new Dictionary<string, object>();

            Action<Dictionary<string, object>> callback = null;
            Queue<Action<Dictionary<string, object>>> queue;
            // Example: two FISH_GAME_PLAY sends queue A and then B; the first answer goes to A and
            // the second to B, and a third answer finds the queue empty and gets no callback.
            if (_pendingCallbacks.TryGetValue(cmd, out queue) && queue.Count > 0)
            {
                callback = queue.Dequeue();
            }

            if (callback != null)
            {
                callback(data);
            }

            if (onServerResponse != null)
            {
                // The dispatcher gets the callback that just ran, or null, so it can tell whether
                // the answer was already handled.
                onServerResponse(cmd, data, callback);
            }
        }

        private void OnConnectionLost(BaseEvent evt)
        {
            string reason = (string)evt.Params["reason"];
            bool isLeaving = _isLeaving;
            Disconnect();
            DebugX.Log(name + " connection lost: " + reason);
            // After LogOut, the end of the connection is expected and is not reported.
            if (!isLeaving)
            {
                ReportDisconnect(SFSEvent.CONNECTION_LOST, reason);
            }
        }

        private void ReportDisconnect(string type, string reason)
        {
            if (onDisconnect != null)
            {
                onDisconnect(type, reason);
            }
        }

        /// <summary>Leaves the zone; from now on the connection's end is not reported.</summary>
        public void LogOut()
        {
            _isLeaving = true;
            // The logout request goes out only while connected and logged in (MySelf set); either
            // way, _isLeaving stays set until the next Connect.
            if (IsConnected && sfs.MySelf != null)
            {
                sfs.Send(new LogoutRequest());
            }
        }

        /// <summary>Closes the connection; the game's own disconnect is not reported, pending callbacks are dropped.</summary>
        public void Disconnect()
        {
            if (sfs != null)
            {
                // Listeners are removed before disconnecting, so this close raises no
                // CONNECTION_LOST here.
                sfs.RemoveAllEventListeners();
                sfs.Disconnect();
                sfs = null;
            }
            _pendingCallbacks.Clear();
        }
    }
}
