/*
 * Base for services that talk to a SmartFox server through a BCSmartFoxClient of their own and to
 * the web service through BCWebService. Init creates the client once and registers the dispatch
 * callbacks; the login and send methods then use that client. Outgoing arguments are flat
 * key/value lists that are turned into SFSObjects by value type, recursing into dictionaries and
 * lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Studio.BC
{
    public class BCBaseService
    {
        /// <summary>
        /// Null until Init runs; IsConnected and Disconnect check for that, while the send and
        /// login methods call it directly, so Init must come first.
        /// </summary>
        protected BCSmartFoxClient SFConnection;

        /// <summary>
        /// Holds key1, key2 and key3 as last set by ChangeSecretKeys.
        /// </summary>
        protected Dictionary<string, string> SecretKeys = new Dictionary<string, string>();

        /// <summary>A service with a connection of its own (a challenge's, a PK's server): its client is made once and hands it the server's messages.</summary>
        public virtual void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect, Action<string, Dictionary<string, object>> onWebResponse = null, Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            // A second Init reuses the existing client and its GameObject; only the dispatch
            // callbacks are registered again.
            if (SFConnection == null)
            {
                // Named after the runtime type, so a BCPKService gets a GameObject called
                // _BCPKService.
                UnityEngine.GameObject go = new UnityEngine.GameObject("_" + GetType().Name);
                SFConnection = go.AddComponent<BCSmartFoxClient>();
                // Kept across scene loads so the connection outlives the scene that opened it.
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            SFConnection.RegisterDispatchEvent(onServerResponse, onDisconnect);
        }

        public void SendWebRequest(Action<Dictionary<string, object>> onSuccess, string command, params object[] keyValuePairs)
        {
            // No error callback here: failures go to the error handler that was given to
            // BCWebService.Init.
            BCWebService.Api.Send(command, keyValuePairs, onSuccess, null);
        }

        public void SendWebRequest(Action<Dictionary<string, object>> onSuccess, Action<Dictionary<string, object>> onError, string command, params object[] keyValuePairs)
        {
            BCWebService.Api.Send(command, keyValuePairs, onSuccess, onError);
        }

        public void ChangeSecretKeys(Dictionary<string, object> data)
        {
            // Cleared first so the Add calls below can't throw on keys already present.
            SecretKeys.Clear();
            SecretKeys.Add("key1", Utils.Get<string>(data, "key1"));
            SecretKeys.Add("key2", Utils.Get<string>(data, "key2"));
            SecretKeys.Add("key3", Utils.Get<string>(data, "key3"));
        }

        public void SendRequest(string command, params object[] keyValuePairs)
        {
            SendServerRequest(command, keyValuePairs);
        }

        public void SendRequest(Action<Dictionary<string, object>> onComplete, string command, params object[] keyValuePairs)
        {
            SendServerRequest(onComplete, command, keyValuePairs);
        }

        /// <summary>
        /// Same as SendRequest with a callback; the two SendRequest overloads only forward here.
        /// </summary>
        public void SendServerRequest(Action<Dictionary<string, object>> onComplete, string command, params object[] keyValuePairs)
        {
            // The pairs are converted before sending, so an unsupported value type throws
            // ArgumentException and nothing is sent.
            SFConnection.SendExtensionRequest(command, ToSFSObject(keyValuePairs), onComplete);
        }

        public void SendServerRequest(string command, params object[] keyValuePairs)
        {
            SFConnection.SendExtensionRequest(command, ToSFSObject(keyValuePairs), null);
        }

        protected void LoginSmartFox(string ip, int port, string userName, string loginToken, int serverId, string zone, string language, string versionCode)
        {
            // Server id, language and version code travel as login parameters; zone, user name and
            // token go to Connect itself.
            ISFSObject loginParams = ToSFSObject(new object[] { "serverId", serverId, "language", language, "versionCode", versionCode });
            SFConnection.Connect(ip, port, zone, userName, loginToken, loginParams, null);
        }

        public bool IsConnected()
        {
            // False before Init as well as whenever the client reports no connection.
            return SFConnection != null && SFConnection.IsConnected;
        }

        public void Disconnect()
        {
            if (SFConnection != null)
            {
                SFConnection.Disconnect();
            }
        }

        /// <summary>Key/value pairs as an SFSObject: dictionaries become SFSObjects, lists SFSArrays.</summary>
        protected static ISFSObject ToSFSObject(object[] keyValuePairs)
        {
            ISFSObject data = SFSObject.NewInstance();
            // The test i + 1 < Length stops at the last full pair: {"a", 1, "b"} sends only a = 1.
            // Keys are taken by ToString.
            for (int i = 0; i + 1 < keyValuePairs.Length; i += 2)
            {
                PutValue(data, keyValuePairs[i].ToString(), keyValuePairs[i + 1]);
            }
            return data;
        }

        /// <summary>
        /// Used for nested dictionaries; their keys go through ToString just like top-level pairs.
        /// </summary>
        private static ISFSObject ToSFSObject(IDictionary dictionary)
        {
            ISFSObject data = SFSObject.NewInstance();
            foreach (DictionaryEntry entry in dictionary)
            {
                PutValue(data, entry.Key.ToString(), entry.Value);
            }
            return data;
        }

        private static ISFSArray ToSFSArray(IEnumerable list)
        {
            ISFSArray array = SFSArray.NewInstance();
            foreach (object value in list)
            {
                // Order matters: string and IDictionary are tested before IEnumerable because both
                // are enumerable too, so a string isn't sent as an array of chars.
                if (value == null) array.AddNull();
                else if (value is bool) array.AddBool((bool)value);
                else if (value is int || value is short || value is byte || value is Enum) array.AddInt(Convert.ToInt32(value));
                else if (value is long) array.AddLong((long)value);
                else if (value is float) array.AddFloat((float)value);
                else if (value is double) array.AddDouble((double)value);
                else if (value is string) array.AddUtfString((string)value);
                else if (value is IDictionary) array.AddSFSObject(ToSFSObject((IDictionary)value));
                else if (value is IEnumerable) array.AddSFSArray(ToSFSArray((IEnumerable)value));
                else throw new ArgumentException("cannot send a " + value.GetType().Name);
            }
            return array;
        }

        private static void PutValue(ISFSObject data, string key, object value)
        {
            // short, byte and any enum are widened with Convert.ToInt32, so an enum arrives as its
            // number; a long-based enum value outside int range makes Convert throw
            // OverflowException.
            if (value == null) data.PutNull(key);
            else if (value is bool) data.PutBool(key, (bool)value);
            else if (value is int || value is short || value is byte || value is Enum) data.PutInt(key, Convert.ToInt32(value));
            else if (value is long) data.PutLong(key, (long)value);
            else if (value is float) data.PutFloat(key, (float)value);
            else if (value is double) data.PutDouble(key, (double)value);
            else if (value is string) data.PutUtfString(key, (string)value);
            else if (value is IDictionary) data.PutSFSObject(key, ToSFSObject((IDictionary)value));
            else if (value is IEnumerable) data.PutSFSArray(key, ToSFSArray((IEnumerable)value));
            else throw new ArgumentException("cannot send " + key + " as a " + value.GetType().Name);
        }
    }
}
