// Stand-in for the game's web service: one handler per command the client posts ({"command": ..., "data": {...}}), answers computed from the request and the server's state.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class WebService
    {
        readonly Dictionary<string, Func<JObject, object>> handlers;
        readonly object sync = new object();

        /// <summary>Devices that reported their first open.</summary>
        public readonly HashSet<string> OpenedDevices = new HashSet<string>();

        public WebService()
        {
            handlers = new Dictionary<string, Func<JObject, object>>
            {
                { "UPDATE_FIRST_OPEN", UpdateFirstOpen },
            };
        }

        /// <summary>Answers {"code": 0, "data": {...}}, or {"code": n, "message": key} when the request is refused.</summary>
        public string Handle(string body)
        {
            JObject request;
            try { request = JObject.Parse(body); }
            catch (JsonReaderException) { return Error(1, "ID_GUI_WEB_BAD_REQUEST"); }
            var command = (string)request["command"];
            var data = request["data"] as JObject ?? new JObject();
            Func<JObject, object> handler;
            if (command == null || !handlers.TryGetValue(command, out handler)) return Error(1, "ID_GUI_WEB_UNKNOWN_COMMAND");
            try
            {
                lock (sync) return JsonConvert.SerializeObject(new Dictionary<string, object> { { "code", 0 }, { "data", handler(data) } });
            }
            catch (WebError e) { return Error(e.Code, e.Message); }
        }

        static string Error(int code, string message)
        {
            return JsonConvert.SerializeObject(new Dictionary<string, object> { { "code", code }, { "message", message } });
        }

        object UpdateFirstOpen(JObject data)
        {
            var device = (string)data["deviceId"];
            if (string.IsNullOrEmpty(device)) throw new WebError(2, "ID_GUI_WEB_BAD_REQUEST");
            bool first = OpenedDevices.Add(device);
            return new Dictionary<string, object> { { "deviceId", device }, { "first_open", first ? 1 : 0 } };
        }
    }

    /// <summary>A refusal: its code and the localisation key of its message.</summary>
    public class WebError : Exception
    {
        public readonly int Code;
        public WebError(int code, string message) : base(message) { Code = code; }
    }
}
