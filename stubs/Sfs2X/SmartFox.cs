// Stand-in for the SmartFoxServer 2X client (Sfs2X): connects over TCP to the stand-in server, one JSON object per line each way;
// lines are read on a background thread and queued, events are dispatched only by ProcessEvents on the caller's thread.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        readonly bool debug;
        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        /// <summary>
        /// Events always wait in this queue until ProcessEvents runs; Sfs2X also has a
        /// ThreadSafeMode setting that, when turned off, dispatches events at once, and this stub
        /// lacks it.
        /// </summary>
        readonly ConcurrentQueue<BaseEvent> events = new ConcurrentQueue<BaseEvent>();
        readonly object writeLock = new object();
        TcpClient client;
        Stream stream;
        volatile bool connected;
        volatile bool closing;
        string disconnectReason;

        public SmartFox() : this(false) { }

        public SmartFox(bool debug) { this.debug = debug; }

        public bool IsConnected { get { return connected; } }
        public User MySelf { get; private set; }
        public string CurrentZone { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            List<EventListenerDelegate> list;
            if (!listeners.TryGetValue(eventType, out list)) listeners[eventType] = list = new List<EventListenerDelegate>();
            list.Add(listener);
        }

        /// <summary>
        /// Sfs2X also offers RemoveEventListener for one listener of one type; this stub can only
        /// clear every listener at once.
        /// </summary>
        public void RemoveAllEventListeners() { listeners.Clear(); }

        /// <summary>Connects on a background thread; CONNECTION (success or not) is dispatched by a later ProcessEvents.</summary>
        public void Connect(string host, int port)
        {
            // Sfs2X's Connect also has overloads with no arguments, a host only, or a ConfigData;
            // this stub takes only a host and a port.
            if (client != null) throw new InvalidOperationException("SmartFox: already connected or connecting");
            closing = false;
            disconnectReason = null;
            client = new TcpClient();
            var c = client;
            new Thread(() => Run(c, host, port)) { IsBackground = true, Name = "SmartFox " + host + ":" + port }.Start();
        }

        void Run(TcpClient c, string host, int port)
        {
            try
            {
                c.Connect(host, port);
                stream = c.GetStream();
            }
            catch (Exception e)
            {
                Interlocked.CompareExchange(ref client, null, c);
                events.Enqueue(new SFSEvent(SFSEvent.CONNECTION, new Hashtable { { "success", false }, { "errorMessage", e.Message } }));
                return;
            }
            connected = true;
            events.Enqueue(new SFSEvent(SFSEvent.CONNECTION, new Hashtable { { "success", true } }));
            try
            {
                var reader = new StreamReader(stream, new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0) continue;
                    if (debug) Console.WriteLine("SmartFox < " + line);
                    try { Receive(line); }
                    catch (JsonException e) { UnityEngine.Debug.LogWarning("SmartFox: bad message " + line + ": " + e.Message); }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                disconnectReason = disconnectReason ?? ClientDisconnectionReason.UNKNOWN;
            }
            connected = false;
            c.Close();
            Interlocked.CompareExchange(ref client, null, c);
            string reason = closing ? ClientDisconnectionReason.MANUAL : (disconnectReason ?? ClientDisconnectionReason.UNKNOWN);
            events.Enqueue(new SFSEvent(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", reason } }));
        }

        void Receive(string line)
        {
            using (var document = JsonDocument.Parse(line))
            {
                var root = document.RootElement;
                string t = Text(root, "t");
                if (t == "login")
                {
                    JsonElement ok;
                    if (root.TryGetProperty("ok", out ok) && ok.ValueKind == JsonValueKind.True)
                    {
                        JsonElement id;
                        var user = new SFSUser(root.TryGetProperty("id", out id) ? id.GetInt32() : 0, Text(root, "user"));
                        var data = SFSObject.NewInstance();
                        foreach (var property in root.EnumerateObject())
                        {
                            if (property.Name == "t" || property.Name == "ok" || property.Name == "user" || property.Name == "id" || property.Name == "zone") continue;
                            data.Values[property.Name] = SFSJson.Read(property.Value);
                        }
                        events.Enqueue(new SFSEvent(SFSEvent.LOGIN, new Hashtable { { "user", user }, { "zone", Text(root, "zone") }, { "data", data } }));
                    }
                    else
                    {
                        events.Enqueue(new SFSEvent(SFSEvent.LOGIN_ERROR, new Hashtable { { "errorMessage", Text(root, "error") } }));
                    }
                }
                else if (t == "ext")
                {
                    JsonElement p;
                    var data = root.TryGetProperty("params", out p) && p.ValueKind == JsonValueKind.Object ? SFSJson.ReadObject(p) : SFSObject.NewInstance();
                    events.Enqueue(new SFSEvent(SFSEvent.EXTENSION_RESPONSE, new Hashtable { { "cmd", Text(root, "cmd") }, { "params", data } }));
                }
                else if (t == "logout")
                {
                    events.Enqueue(new SFSEvent(SFSEvent.LOGOUT, new Hashtable { { "zoneName", CurrentZone } }));
                }
                else if (t == "disconnect")
                {
                    disconnectReason = Text(root, "reason") ?? ClientDisconnectionReason.UNKNOWN;
                }
            }
        }

        static string Text(JsonElement element, string name)
        {
            JsonElement value;
            return element.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }

        public void Send(IRequest request)
        {
            var r = request as BaseRequest;
            if (r == null) throw new ArgumentException("SmartFox: unknown request " + request);
            if (!connected)
            {
                UnityEngine.Debug.LogWarning("SmartFox: not connected, request dropped: " + r.GetType().Name);
                return;
            }
            byte[] bytes;
            using (var buffer = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(buffer, SFSJson.Options)) r.Write(writer);
                buffer.WriteByte((byte)'\n');
                bytes = buffer.ToArray();
            }
            if (debug) Console.Write("SmartFox > " + Encoding.UTF8.GetString(bytes));
            try
            {
                lock (writeLock)
                {
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // a broken socket: the reader thread reports the lost connection
                connected = false;
            }
        }

        /// <summary>Dispatches the queued events to their listeners on the caller's thread.</summary>
        public void ProcessEvents()
        {
            BaseEvent evt;
            while (events.TryDequeue(out evt))
            {
                if (evt.Type == SFSEvent.LOGIN)
                {
                    MySelf = (User)evt.Params["user"];
                    CurrentZone = (string)evt.Params["zone"];
                }
                else if (evt.Type == SFSEvent.LOGOUT || evt.Type == SFSEvent.CONNECTION_LOST)
                {
                    MySelf = null;
                    CurrentZone = null;
                }
                List<EventListenerDelegate> list;
                if (!listeners.TryGetValue(evt.Type, out list)) continue;
                foreach (var listener in list.ToArray()) listener(evt);
            }
        }

        /// <summary>Closes the connection; CONNECTION_LOST with reason "manual" follows.</summary>
        public void Disconnect()
        {
            var c = client;
            if (c == null) return;
            closing = true;
            connected = false;
            c.Close();
        }
    }
}
