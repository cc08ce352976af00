// The Player's session: the stand-in server, the first scene "BCLoading" built as the scene would hold it, frames and commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GameServer;
using Studio.BC;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;

namespace BCPlayer
{
    public class Session : IDisposable
    {
        /// <summary>
        /// 30 frames per second; Wait and WaitUntil sleep (int)(33.3) = 33 ms per frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        /// <summary>
        /// Null when the session was given a serverUrl, which makes every server command fail.
        /// </summary>
        public readonly StandInServer Server;
        readonly TextWriter output;
        readonly EnumResourceType resource;
        readonly string serverUrl;
        readonly EnumResourceConfigType resourceConfig;

        /// <summary>With serverUrl (the service config URL of a stand-in server already running) the session starts no server of its own.</summary>
        public Session(string dataPath, ServerSettings settings = null, TextWriter output = null, EnumResourceType resource = EnumResourceType.Local, string serverUrl = null,
            EnumResourceConfigType resourceConfig = EnumResourceConfigType.Online)
        {
            this.output = output ?? TextWriter.Null;
            this.resource = resource;
            this.resourceConfig = resourceConfig;
            // The order matters: the player is reset, layers and data path are set, and the server
            // is started before the scene loads, because the GameActivator built there reads
            // serverUrl.
            UnityStandIn.Player.Reset();
            UnityStandIn.Player.DefineLayer("Fish", 8);
            UnityStandIn.Player.DefineLayer("FishLobby", 9);
            Application.persistentDataPath = dataPath;
            if (serverUrl == null)
            {
                Server = new StandInServer(settings);
                Server.Start();
            }
            this.serverUrl = serverUrl ?? Server.ServiceConfigUrl;
            // The game's level loads go to LoadScene, which accepts only BCLoading.
            Application.LoadLevelHook = LoadScene;
            LoadScene("BCLoading");
        }

        void LoadScene(string name)
        {
            if (name != "BCLoading") throw new ArgumentException("Only the first scene, BCLoading, is built: " + name);
            SceneManager.LoadScene(name);
            BuildFirstScene();
        }

        /// <summary>The "BCLoading" scene: a GameObject with GameActivator and its inspector values.</summary>
        void BuildFirstScene()
        {
            // The object stays inactive while its inspector values and prefabs are filled in, so
            // the activator's start-up code finds them already set when SetActive(true) wakes it.
            var go = new GameObject("GameActivator");
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            var activator = go.AddComponent<GameActivator>();
            activator.ConfigUrlType = EnumConfigType.Online;
            // All three service links point to the same URL, so whichever one the activator picks
            // reaches this session's server.
            activator.ServiceConfigLink = serverUrl;
            activator.ServiceConfigLink_Release = serverUrl;
            activator.ServiceConfigLink_Egt = serverUrl;
            activator.ResourceConfigType = resourceConfig;
            activator.DefaultLanguage = EnumLanguageConfigType.vn;
            activator.Resource = resource;
            activator.IsShowChangeLanguage = true;
            activator.IsShowSignUp = true;
            activator.IsShowLoginFacebook = true;
            activator.IsShowQuickPlay = true;
            activator.IsShowIap = false;
            activator.IsPreloadPrefabs = true;
            Prefabs.Fill(go);
            go.SetActive(true);
        }

        /// <summary>
        /// Steps without sleeping, unlike Wait and WaitUntil.
        /// </summary>
        public void Frames(int count) { for (int i = 0; i < count; i++) UnityStandIn.Player.Step(FrameTime); }

        /// <summary>Runs frames for the given seconds of game time, each taking a frame's time as in Unity, so that the game's clock keeps with the servers'.</summary>
        public void Wait(float seconds)
        {
            // Example: 0.05 s / 0.0333 = 1.5, which rounds up to 2 frames. Zero or a negative
            // value still runs 1 frame.
            var frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
            {
                Frames(1);
                System.Threading.Thread.Sleep((int)(FrameTime * 1000));
            }
        }

        /// <summary>Runs frames until the condition holds, up to the given seconds; frames take a frame's time, as in Wait.</summary>
        public bool WaitUntil(Func<bool> condition, float seconds = 10f)
        {
            // The deadline is wall-clock time. The condition is checked after each frame and once
            // more at the end, so a condition that turns true at the deadline still returns true.
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                Frames(1);
                if (condition()) return true;
                System.Threading.Thread.Sleep((int)(FrameTime * 1000));
            }
            return condition();
        }

        /// <summary>The active GameObject at PATH (root name, then child names), or null. Where siblings share a name,
        /// the last one is taken: it is drawn on top, so it is the one a user sees and clicks.</summary>
        public GameObject Find(string path)
        {
            // Example: "Canvas/Popup/Ok" splits into three names. The root must be active in the
            // hierarchy, and each child must be active itself.
            var parts = path.Trim('/').Split('/');
            var roots = UnityStandIn.Player.Roots.Where(r => r != null && r.name == parts[0] && r.activeInHierarchy).Select(r => r.transform);
            // Roots are tried from the last one. If the path breaks under a root, an earlier root
            // with the same name is tried.
            foreach (var root in roots.Reverse())
            {
                var t = root;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Transform next = null;
                    for (int c = t.childCount - 1; c >= 0 && next == null; c--)
                    {
                        var child = t.GetChild(c);
                        if (child.name == parts[i] && child.gameObject.activeSelf) next = child;
                    }
                    t = next;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        GameObject Require(string path)
        {
            var go = Find(path);
            if (go == null) throw new ArgumentException("No active object at " + path);
            return go;
        }

        public void Click(string path)
        {
            var button = Require(path).GetComponent<Button>();
            // A disabled button is an error, because a user could not click it.
            if (button == null || !button.interactable) throw new ArgumentException("No interactable Button at " + path);
            // as Unity's event system does: a handler's exception is logged and the game goes on
            try { button.onClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
            // One frame runs after the handler, so its effects are processed before the next
            // command.
            Frames(1);
        }

        /// <summary>Types into an InputField, or picks the option of a Dropdown.</summary>
        public void Type(string path, string text)
        {
            // An InputField takes precedence over a Dropdown on the same object. For a Dropdown,
            // the value becomes the index of the first option with that text.
            var field = Require(path).GetComponent<InputField>();
            var dropdown = Require(path).GetComponent<Dropdown>();
            if (field != null) field.text = text;
            else if (dropdown != null && dropdown.options.Exists(o => o.text == text)) dropdown.value = dropdown.options.FindIndex(o => o.text == text);
            else throw new ArgumentException("No InputField, or Dropdown with that option, at " + path);
            Frames(1);
        }

        public void Hold(float x, float y, float seconds)
        {
            // A tap passes 0 seconds, yet Wait still runs one frame between press and release, so
            // the press is seen.
            InputState.MousePosition = new Vector3(x, y, 0f);
            InputState.PressMouse(0);
            Wait(seconds);
            InputState.ReleaseMouse(0);
            Frames(1);
        }

        public void Key(string name)
        {
            // The key name is case-insensitive, so "escape" gives KeyCode.Escape. An unknown name
            // throws ArgumentException, which Execute reports. The key is held for one frame, then
            // released for one.
            var key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            InputState.PressKey(key);
            Frames(1);
            InputState.ReleaseKey(key);
            Frames(1);
        }

        /// <summary>The screen as text: the active hierarchy, with each Text's text, each InputField's text, the buttons and where each collider (a fish...) is on the screen.</summary>
        public string Dump(string path = null)
        {
            var sb = new StringBuilder();
            // With a path, only that object's subtree is dumped; a missing path throws.
            var roots = path == null ? UnityStandIn.Player.Roots.Where(r => r != null && r.activeInHierarchy).ToList() : new[] { Require(path) }.ToList();
            foreach (var r in roots) Dump(r.transform, 0, sb);
            return sb.ToString();
        }

        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            // Inactive objects are left out together with their whole subtree.
            if (!t.gameObject.activeSelf) return;
            sb.Append(' ', depth * 2).Append(t.name);
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(": \"").Append(text.text).Append('"');
            var input = t.GetComponent<InputField>();
            if (input != null) sb.Append(" [input \"").Append(input.text).Append("\"]");
            var button = t.GetComponent<Button>();
            if (button != null) sb.Append(button.interactable ? " [button]" : " [button, disabled]");
            // The @ coordinates are truncated screen pixels of the collider's position, usable
            // with tap and hold.
            if (t.GetComponent<Collider>() != null && Camera.main != null)
            {
                var p = Camera.main.WorldToScreenPoint(t.position);
                sb.Append(" @").Append((int)p.x).Append(' ').Append((int)p.y);
            }
            sb.AppendLine();
            foreach (Transform child in t) Dump(child, depth + 1, sb);
        }

        /// <summary>Runs one command line; false on quit.</summary>
        public bool Execute(string line)
        {
            // The line splits into at most three parts: command, first argument and the rest. This
            // keeps spaces in "type PATH some text". Blank lines and lines starting with # do
            // nothing.
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
            var inv = CultureInfo.InvariantCulture;
            try
            {
                switch (parts[0])
                {
                    case "frames": Frames(int.Parse(parts[1], inv)); break;
                    case "wait": Wait(float.Parse(parts[1], inv)); break;
                    case "click": Click(parts[1]); break;
                    case "type": Type(parts[1], parts.Length > 2 ? parts[2] : ""); break;
                    // Only the first word after X is read as Y; anything after it is ignored.
                    case "tap": Hold(float.Parse(parts[1], inv), float.Parse(parts[2].Split(' ')[0], inv), 0f); break;
                    case "hold":
                        var rest = parts[2].Split(' ');
                        Hold(float.Parse(parts[1], inv), float.Parse(rest[0], inv), float.Parse(rest[1], inv));
                        break;
                    case "key": Key(parts[1]); break;
                    // The path is whatever follows the first five characters "dump ", with any
                    // extra spaces kept.
                    case "dump": output.Write(Dump(parts.Length > 1 ? line.Trim().Substring(5) : null)); break;
                    case "server": ServerCommand(parts[1], parts.Length > 2 ? parts[2] : ""); break;
                    // "resource" resolves against the service config URL, replacing its last path
                    // segment.
                    case "dynamic": DynamicResourceExample.Run(new Uri(new Uri(serverUrl), "resource").ToString(), parts[1], parts[2], output); break;
                    case "quit": return false;
                    default: output.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is OverflowException) { output.WriteLine(e.Message); }
            // After every command, including failed ones, errors logged by the game and opened
            // URLs are printed and cleared, so each one appears once.
            foreach (var e in UnityStandIn.Player.Errors) output.WriteLine("exception: " + e.Message);
            UnityStandIn.Player.Errors.Clear();
            foreach (var url in Application.OpenedUrls) output.WriteLine("opened " + url);
            Application.OpenedUrls.Clear();
            // Returns false also when the game itself asked to quit.
            return !Application.QuitRequested;
        }

        /// <summary>What the server side does on its own: go down or up, change a player's gold and gems, kick a player (from the battle table
        /// when at one) or drop a player's connections (to one zone, e.g. BCBattle), send a letter with gold, broadcast, end a card puzzle.</summary>
        void ServerCommand(string verb, string args)
        {
            // a[0] is the user or id, and a[1] is the rest of the line, which some cases split
            // again.
            var a = args.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // Checked before the verb, so even an unknown verb fails when the server runs
            // elsewhere.
            if (Server == null) throw new ArgumentException("the server runs in another process");
            switch (verb)
            {
                case "down": Server.Stop(); break;
                case "up": Server.Start(); break;
                case "gold":
                    var amounts = a[1].Split(' ');
                    // GEMS defaults to 0 when left out.
                    Server.State.ChangeResources(a[0], long.Parse(amounts[0], CultureInfo.InvariantCulture), amounts.Length > 1 ? long.Parse(amounts[1], CultureInfo.InvariantCulture) : 0);
                    break;
                case "kick":
                    // The battle kick is tried first; when it returns false, the lobby-state kick
                    // runs with the same message.
                    if (!Server.Battle.Kick(a[0], a.Length > 1 ? a[1] : "")) Server.State.KickUser(a[0], a.Length > 1 ? a[1] : "");
                    break;
                // With no zone, null is passed for the zone.
                case "drop": Server.Socket.Drop(a[0], a.Length > 1 ? a[1] : null); break;
                case "challenge": Server.Challenge.SetState(int.Parse(a[0], CultureInfo.InvariantCulture), a.Length > 1 ? a[1] : ""); break;
                case "tournament": Server.Challenge.StartTournament(int.Parse(a[0], CultureInfo.InvariantCulture), int.Parse(a[1], CultureInfo.InvariantCulture)); break;
                case "pk": Server.Challenge.StartPK(int.Parse(a[0], CultureInfo.InvariantCulture)); break;
                case "bundle": Server.Assets.Publish(a[0], a.Length > 1 && a[1] == "broken"); break;
                case "mail": Server.State.Lobby.SendMail(a[0], long.Parse(a[1], CultureInfo.InvariantCulture)); break;
                case "broadcast": Server.State.Lobby.Broadcast(a[0], a.Length > 1 ? a[1].Split(' ') : new string[0]); break;
                case "endpuzzle": Server.State.Lobby.EndPuzzle(int.Parse(a[0], CultureInfo.InvariantCulture)); break;
                case "endevent": Server.State.Lobby.EndEvent(int.Parse(a[0], CultureInfo.InvariantCulture)); break;
                case "rent":
                    var r = a[1].Split(' ');
                    // "gun" maps to 1, and any other word, "wing" included, maps to 2. r[1] is the
                    // id and r[2] the seconds.
                    Server.State.Lobby.Rent(a[0], r[0] == "gun" ? 1 : 2, int.Parse(r[1], CultureInfo.InvariantCulture), int.Parse(r[2], CultureInfo.InvariantCulture));
                    break;
                case "fish":
                    var fish = a[1].Split(' ');
                    // The flag is true only when the second word is "game". A third word is read
                    // as the shop id, otherwise 0, so "item ID" gives false with that id.
                    if (!Server.Battle.SpawnFish(a[0], int.Parse(fish[0], CultureInfo.InvariantCulture), fish.Length > 2 ? int.Parse(fish[2], CultureInfo.InvariantCulture) : 0, fish.Length > 1 && fish[1] == "game")) throw new ArgumentException(a[0] + " sits at no table");
                    break;
                case "boss":
                    if (!Server.Battle.SpawnBoss(a[0], int.Parse(a[1], CultureInfo.InvariantCulture))) throw new ArgumentException(a[0] + " sits at no table");
                    break;
                case "jackpot": Server.Battle.RaiseJackpot(long.Parse(a[0], CultureInfo.InvariantCulture)); break;
                default: throw new ArgumentException("server down|up|gold USER GOLD [GEMS]|kick USER MESSAGE|drop USER [ZONE]|mail USER GOLD|broadcast KEY [PARAMS]|endpuzzle SHOP_ID|endevent TYPE|rent USER gun|wing ID SECONDS|fish USER KIND [game|item SHOP_ID]|boss USER KIND|jackpot GOLD|challenge ID start|end|tournament ID TYPE|pk ID|bundle NAME [broken]");
            }
            Frames(1);
        }

        /// <summary>
        /// Clearing the hook stops later level loads from reaching this session. A server that runs
        /// elsewhere is left alone.
        /// </summary>
        public void Dispose()
        {
            Application.LoadLevelHook = null;
            if (Server != null) Server.Dispose();
        }
    }
}
