/*
 * Singleton that posts JSON commands to one web URL and routes each answer by its code. Init sets
 * the URL and the fallback handlers; Send builds a {command, data} body, encrypts it if configured
 * and posts it; OnResponse decrypts and parses the reply and chooses the request's own callback or
 * the fallback. Transport and parse failures are folded into a code -1 answer so they take the
 * error path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Studio.BC
{
    /// <summary>Posts a command and its key/value pairs to the web service; the answer is {"code": 0, "data": {...}} or {"code": n, "message": "..."}.</summary>
    public class BCWebService : MonoBehaviour
    {
        private static BCWebService _api = null;
        public static BCWebService Api
        {
            get
            {
                if (_api == null)
                {
                    GameObject newObj = new GameObject("_BCWebService");
                    _api = newObj.AddComponent<BCWebService>();
                    DontDestroyOnLoad(newObj);
                }
                return _api;
            }
        }

        private string _webUrl;
        private Action<string, Dictionary<string, object>> _onWebResponse;
        private Action<string, Dictionary<string, object>> _onWebserviceError;

        public void Init(string webUrl, Action<string, Dictionary<string, object>> onWebResponse, Action<string, Dictionary<string, object>> onWebserviceError)
        {
            _webUrl = webUrl;
            _onWebResponse = onWebResponse;
            _onWebserviceError = onWebserviceError;
        }

        /// <summary>Sends the command; the request's own callbacks get the answer, else the handlers given to Init.</summary>
        public void Send(string command, object[] keyValuePairs, Action<Dictionary<string, object>> onSuccess, Action<Dictionary<string, object>> onError)
        {
            var data = new Dictionary<string, object>();
            // Same pairing as BCBaseService: an odd trailing value is dropped, and a repeated key
            // keeps the later value.
            for (int i = 0; i + 1 < keyValuePairs.Length; i += 2)
            {
                data[keyValuePairs[i].ToString()] = keyValuePairs[i + 1];
            }
            // The pairs are nested under data beside the command name, e.g.
            // {"command":"x","data":{"id":1}}.
            string body = Utils.DictionaryToJson(new Dictionary<string, object> { { "command", command }, { "data", data } });
            if (BCConfig.Api.isEncryptWebMessage)
            {
                // Outgoing encryption follows the config flag; replies are instead checked one by
                // one with HasEncrypt.
                body = Utils.SimpleEncryptDecrypt.Encrypt(body);
            }
            DebugX.Log("web request " + command + ": " + body);
            var request = new UnityWebRequest(_webUrl, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(body)) { contentType = "application/json" });
            // The lambda captures the command and the callbacks, so each reply is matched to its
            // own request with no shared state.
            request.SendWebRequest().completed += op => OnResponse(command, request, onSuccess, onError);
        }

        private void OnResponse(string command, UnityWebRequest request, Action<Dictionary<string, object>> onSuccess, Action<Dictionary<string, object>> onError)
        {
            Dictionary<string, object> answer = null;
            // On a network or HTTP error the body is not read and answer stays null.
            if (!request.isNetworkError && !request.isHttpError)
            {
                string content = request.downloadHandler.text;
                if (Utils.SimpleEncryptDecrypt.HasEncrypt(content))
                {
                    content = Utils.SimpleEncryptDecrypt.Decrypt(content);
                }
                answer = Utils.JsonToDictionary(content);
            }
            if (answer == null)
            {
                // A null answer, from a failed request or a null parse result, becomes code -1
                // carrying the request's error text, so it reaches the error callbacks.
                answer = new Dictionary<string, object> { { "code", -1 }, { "message", "ID_GUI_WEB_CONNECTION_ERROR" }, { "error", request.error } };
            }
            // Disposed only after every value needed from the request has been read, and before
            // any callback runs.
            request.Dispose();
            // Only code 0 counts as success; any other value, including the -1 above, takes the
            // error path.
            if (Utils.Get<int>(answer, "code") == 0)
            {
                // A success without a data object still hands callbacks an empty dictionary rather
                // than null.
                var data = Utils.Get<Dictionary<string, object>>(answer, "data") ?? new Dictionary<string, object>();
                // The per-request callback wins; the handler from Init runs only when it is null,
                // never both.
                if (onSuccess != null) onSuccess(data);
                else if (_onWebResponse != null) _onWebResponse(command, data);
            }
            else
            {
                // Error callbacks get the whole answer, with its code and message, not just the
                // data part.
                if (onError != null) onError(answer);
                else if (_onWebserviceError != null) _onWebserviceError(command, answer);
            }
        }
    }
}
