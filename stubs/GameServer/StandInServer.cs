// Stand-in for the game's servers (service config and web service over HTTP): plain rules computed from the request and a small state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// Construction replaces a port of 0 with a free one, builds the socket server and registers
    /// its four zones, with the challenge and battle zones sharing the socket server's Sync, then
    /// wires the web service to the state and to this server. Start opens the HTTP listener and its
    /// serving thread before starting the socket server, and Stop closes both. Each request is
    /// offered to Assets first; otherwise /service_config, /web and /captcha/&lt;id&gt; are
    /// answered, other paths get 404 with an empty body, and an exception from a handler is logged
    /// and aborts the response.
    /// </summary>
    public class StandInServer : IDisposable
    {
        public readonly ServerSettings Settings;
        public readonly GameState State = new GameState();
        public readonly WebService Web;
        public readonly SocketServer Socket;
        public readonly ChallengeZone Challenge;
        public readonly AssetFiles Assets = new AssetFiles();
        public readonly BattleZone Battle;
        HttpListener listener;
        Thread thread;

        public StandInServer(ServerSettings settings = null)
        {
            Settings = settings ?? new ServerSettings();
            if (Settings.Port == 0) Settings.Port = FreePort(Settings.Host);
            if (Settings.SocketPort == 0) Settings.SocketPort = FreePort(Settings.Host);
            Socket = new SocketServer(Settings.Host, Settings.SocketPort);
            Socket.Zones["BCGame"] = new GameZone(State);
            Socket.Zones["BCChat"] = new ChatZone(State);
            Socket.Zones[ChallengeZone.Zone] = Challenge = new ChallengeZone(State, Settings, Socket.Sync);
            Socket.Zones["BCBattle"] = Battle = new BattleZone(State, Settings, Socket.Sync);
            State.Lobby.Gift = Battle.Gift;
            Web = new WebService(State, this);
        }

        public string BaseUrl { get { return "http://" + Settings.Host + ":" + Settings.Port; } }
        public string ServiceConfigUrl { get { return BaseUrl + "/service_config"; } }

        static int FreePort(string host)
        {
            var l = new TcpListener(IPAddress.Parse(host), 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "stand-in server" };
            thread.Start();
            Socket.Start();
        }

        void Serve()
        {
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Handle(ctx); }
                catch (Exception e)
                {
                    Console.Error.WriteLine("stand-in server: " + e);
                    ctx.Response.Abort();
                }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            if (Assets.Serve(ctx, path)) return;
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            int status = 200;
            string answer;
            if (path == "/service_config") answer = ServiceConfig(ctx.Request.QueryString["language"]);
            else if (path == "/web") answer = Web.Handle(body);
            else if (path.StartsWith("/captcha/") && State.CaptchaText(path.Substring("/captcha/".Length)) != null) answer = State.CaptchaText(path.Substring("/captcha/".Length));
            else { status = 404; answer = ""; }
            var bytes = Encoding.UTF8.GetBytes(answer);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = path.StartsWith("/captcha/") ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>The JSON that ServiceConfigData.Parse reads; its URLs point back at this server.</summary>
        string ServiceConfig(string language)
        {
            switch (Settings.ServiceConfig)
            {
                case ServiceConfigMode.Empty: return "";
                case ServiceConfigMode.ErrorCode: return JsonConvert.SerializeObject(new Dictionary<string, object> { { "code", 1 }, { "message", "config error" } });
            }
            var config = new Dictionary<string, object>
            {
                { "Android", JsonConvert.SerializeObject(new Dictionary<string, object> { { "version", "1.0.0" }, { "can_go_game", true }, { "iap_type", "google" } }) },
                { "mgName", "minigame" },
                { "login_url", BaseUrl + "/web" },
                { "resource", BaseUrl + "/resource/" },
                { "assetbundle", BaseUrl + "/assetbundle/" },
                { "data_config_url", BaseUrl + "/data/" },
                { "dataconfigurl_dev", BaseUrl + "/data/" },
                { "dataconfigurl_qc", BaseUrl + "/data/" },
                { "dataconfigurl_online", BaseUrl + "/data/" },
                { "language_list", new[] { "vn", "en" } },
                { "language_default", string.IsNullOrEmpty(language) ? "vn" : language },
                { "font_default", "Arial" },
                { "maintain_server", new Dictionary<string, object> { { "is_maintain", Settings.Maintain }, { "title", Settings.MaintainTitle }, { "message", Settings.MaintainMessage } } },
                { "force_update_game", Settings.ForceUpdate ? 1 : 0 },
                { "force_update_game_message", Settings.ForceUpdateMessage },
                { "force_update_game_url", Settings.ForceUpdateUrl },
                { "message_box_title", "Thông báo" },
                { "close_text", "Đóng" },
                { "request_time_out", 30 },
                { "max_inventory_chosen_quantity", 99 },
                { "gId", 1 },
                { "one_signal_notification_app_id", "bc" },
                { "is_show_treasure_wheel", 1 },
                { "suiteIdGiftUpdateInfo", LobbyService.UpdateInfoSuite },
                { "suiteIdGiftLinkAccount", LobbyService.LinkFacebookSuite },
                { "show_event_tutorial", 1 },
                { "isShowPuzzleCardButton", 1 },
                { "maxGoldAds", 100000 },
                { "afk_kick_seconds", Settings.AfkKickSeconds },
                { "limit_function", new object[]
                    {
                        new Dictionary<string, object> { { "FunctionName", "MiniGame" }, { "Type", 0 }, { "LevelUnlock", 1 }, { "hiddenType", 1 } },
                        new Dictionary<string, object> { { "FunctionName", "NonBattle" }, { "Type", 1 }, { "LevelUnlock", 1 }, { "hiddenType", 1 } },
                    }
                },
            };
            if (Settings.WebPages)
            {
                config["errorKey_egt"] = BaseUrl + "/egt";
                config["fb_fanpage"] = BaseUrl + "/fanpage";
            }
            return JsonConvert.SerializeObject(config);
        }

        public void Stop()
        {
            var l = listener;
            listener = null;
            if (l != null) l.Close();
            Socket.Stop();
        }

        public void Dispose() { Stop(); }
    }
}
