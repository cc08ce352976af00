// Stand-in for the game's socket servers (SmartFox): a TCP listener on loopback, one JSON object per line each way, one ClientSession per
// connection, messages dispatched by zone name to an IZone. Every zone call runs under Sync.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Accepts TCP connections on a background thread and gives each its own reader thread, which
    /// hands every non-empty line to Handle; a "t" of login, ext or logout picks the action. Login
    /// binds the session to a registered zone and gives it the next user id from a counter; ext
    /// requests go to that zone, and the answer is pushed with "ec" set to 0 unless the zone set
    /// one or returned null. A ServerError's code and message reach the client, while any other
    /// exception is logged and sent as a generic error. When the reader ends, the zone hears Left
    /// and the session is reset and dropped from the list, which has its own lock apart from Sync.
    /// </summary>
    public class SocketServer
    {
        public readonly string Host;
        public readonly int Port;
        public readonly Dictionary<string, IZone> Zones = new Dictionary<string, IZone>();
        /// <summary>The lock every zone call runs under.</summary>
        public readonly object Sync = new object();

        readonly List<ClientSession> sessions = new List<ClientSession>();
        TcpListener listener;
        int lastUserId;

        /// <summary>The port is kept for every later Start.</summary>
        public SocketServer(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public void Start()
        {
            var l = new TcpListener(IPAddress.Parse(Host), Port);
            l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            l.Start();
            listener = l;
            new Thread(() => Accept(l)) { IsBackground = true, Name = "stand-in socket server" }.Start();
        }

        /// <summary>Stops listening and closes every connection (the clients see the reason "unknown").</summary>
        public void Stop()
        {
            var l = listener;
            listener = null;
            if (l != null) l.Stop();
            foreach (var s in Snapshot(null)) s.Close();
        }

        /// <summary>Closes every session logged in as userName (to that zone only, if given) without a disconnect message. Returns how many.</summary>
        public int Drop(string userName, string zone = null)
        {
            var found = Snapshot(userName).FindAll(s => zone == null || s.Zone == zone);
            foreach (var s in found) s.Close();
            return found.Count;
        }

        List<ClientSession> Snapshot(string userName)
        {
            lock (sessions)
                return sessions.FindAll(s => userName == null || (s.Zone != null && s.UserName == userName));
        }

        void Accept(TcpListener l)
        {
            while (true)
            {
                TcpClient client;
                try { client = l.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                catch (InvalidOperationException) { return; }
                var session = new ClientSession(client);
                lock (sessions) sessions.Add(session);
                new Thread(() => Serve(session)) { IsBackground = true, Name = "stand-in socket session" }.Start();
            }
        }

        void Serve(ClientSession s)
        {
            try
            {
                var reader = new StreamReader(s.Stream, new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length > 0) Handle(s, line);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is ArgumentException || e is InvalidOperationException)
            {
                // the connection closed under the reader: the session ends below
                s.Close();
            }
            finally
            {
                lock (Sync) Leave(s);
                lock (sessions) sessions.Remove(s);
                s.Close();
            }
        }

        void Handle(ClientSession s, string line)
        {
            JObject message;
            try { message = JsonPlain.Parse(line) as JObject; }
            catch (JsonException) { message = null; }
            if (message == null)
            {
                Console.Error.WriteLine("stand-in socket server: bad message " + line);
                return;
            }
            lock (Sync)
            {
                switch ((string)message["t"])
                {
                    case "login": Login(s, message); break;
                    case "ext": Request(s, (string)message["cmd"], JsonPlain.ToDictionary(message["params"])); break;
                    case "logout":
                        Leave(s);
                        s.Send(new Dictionary<string, object> { { "t", "logout" } });
                        break;
                    default: Console.Error.WriteLine("stand-in socket server: unknown message " + line); break;
                }
            }
        }

        void Login(ClientSession s, JObject message)
        {
            string zoneName = (string)message["zone"];
            IZone zone;
            if (s.Zone != null) { LoginError(s, "ID_GUI_LOGIN_ALREADY_LOGGED_IN"); return; }
            if (zoneName == null || !Zones.TryGetValue(zoneName, out zone)) { LoginError(s, "ID_GUI_LOGIN_ZONE_NOT_FOUND"); return; }
            s.Zone = zoneName;
            s.UserName = (string)message["user"];
            s.UserId = ++lastUserId;
            Dictionary<string, object> extra;
            try { extra = zone.Login(s, s.UserName, (string)message["pass"], JsonPlain.ToDictionary(message["params"])); }
            catch (Exception e)
            {
                if (!(e is ServerError)) Console.Error.WriteLine("stand-in socket server: " + zoneName + " login: " + e);
                Reset(s);
                LoginError(s, e is ServerError ? e.Message : "ID_GUI_SERVER_ERROR");
                return;
            }
            var answer = new Dictionary<string, object> { { "t", "login" }, { "ok", true }, { "user", s.UserName }, { "id", s.UserId }, { "zone", zoneName } };
            if (extra != null)
                foreach (var pair in extra)
                    if (!answer.ContainsKey(pair.Key)) answer[pair.Key] = pair.Value;
            s.Send(answer);
            var sessionZone = zone as ISessionZone;
            if (sessionZone != null) sessionZone.LoggedIn(s);
        }

        static void LoginError(ClientSession s, string messageKey)
        {
            s.Send(new Dictionary<string, object> { { "t", "login" }, { "ok", false }, { "error", messageKey } });
        }

        void Request(ClientSession s, string cmd, Dictionary<string, object> data)
        {
            IZone zone;
            Dictionary<string, object> answer;
            if (s.Zone == null || !Zones.TryGetValue(s.Zone, out zone))
            {
                answer = new Dictionary<string, object> { { "ec", 1 }, { "es", "ID_GUI_CONNECTION_NOT_LOGGED_IN" } };
            }
            else
            {
                try { answer = zone.Request(s, cmd, data); }
                catch (ServerError e) { answer = new Dictionary<string, object> { { "ec", e.Code }, { "es", e.Message } }; }
                catch (Exception e)
                {
                    Console.Error.WriteLine("stand-in socket server: " + s.Zone + " " + cmd + ": " + e);
                    answer = new Dictionary<string, object> { { "ec", -1 }, { "es", "ID_GUI_SERVER_ERROR" } };
                }
            }
            if (answer == null) return;
            if (!answer.ContainsKey("ec")) answer = new Dictionary<string, object>(answer) { { "ec", 0 } };
            s.Push(cmd, answer);
        }

        /// <summary>Logout or closed connection: the zone hears Left once, then the session is no longer logged in.</summary>
        void Leave(ClientSession s)
        {
            IZone zone;
            if (s.Zone != null && Zones.TryGetValue(s.Zone, out zone) && zone is ISessionZone)
            {
                try { ((ISessionZone)zone).Left(s); }
                catch (Exception e) { Console.Error.WriteLine("stand-in socket server: " + s.Zone + " left: " + e); }
            }
            Reset(s);
        }

        static void Reset(ClientSession s)
        {
            s.Zone = null;
            s.UserName = null;
            s.UserId = 0;
            s.State = null;
        }
    }
}
