// Stand-in for the game's socket servers: one client connection, its login (zone, user) and the zone's own data for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace GameServer
{
    public class ClientSession
    {
        /// <summary>The zone the client is logged in to; null before login and after logout.</summary>
        public string Zone;
        public string UserName;
        public int UserId;
        /// <summary>The zone's own per-session data.</summary>
        public object State;

        readonly TcpClient client;
        readonly Stream stream;
        readonly object writeLock = new object();
        volatile bool closed;

        internal ClientSession(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        internal Stream Stream { get { return stream; } }

        public bool Connected { get { return !closed && client.Connected; } }

        /// <summary>Sends an extension message: {"t":"ext","cmd":cmd,"params":data}.</summary>
        public void Push(string cmd, Dictionary<string, object> data)
        {
            Send(new Dictionary<string, object> { { "t", "ext" }, { "cmd", cmd }, { "params", data ?? new Dictionary<string, object>() } });
        }

        internal void Send(Dictionary<string, object> message)
        {
            if (closed) return;
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message) + "\n");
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
                Close();
            }
        }

        /// <summary>Closes the connection without a word: the client sees the reason "unknown".</summary>
        internal void Close()
        {
            if (closed) return;
            closed = true;
            client.Close();
        }

        public override string ToString() { return "[" + Zone + " " + UserName + " #" + UserId + "]"; }
    }
}
