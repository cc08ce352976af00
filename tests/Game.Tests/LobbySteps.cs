using Studio;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>The steps the lobby popup tests share: wait at the login screen, log in and wait in the lobby, read a text, a localised key, a message.</summary>
    static class LobbySteps
    {
        /// <summary>
        /// Ends in a slash so child names append directly; with the slash as is, s.Find(Lobby) is
        /// how tests check whether the lobby is open.
        /// </summary>
        public const string Lobby = "BC2D/Main/Central/";

        /// <summary>
        /// Uses player1 unless told otherwise. Tests read that account's lobby values through this.
        /// </summary>
        public static BCPlayer.Session InLobby(string user = "player1", GameServer.ServerSettings settings = null)
        {
            var s = AtLogin(settings);
            LogIn(s, user);
            return s;
        }

        /// <summary>Starts the game and waits for the login screen.</summary>
        public static BCPlayer.Session AtLogin(GameServer.ServerSettings settings = null, string dataPath = null)
        {
            var s = Play.Start(settings, dataPath);
            s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
            return s;
        }

        /// <summary>Logs in and waits a second in the lobby, as its buttons take clicks only a second after they appear.</summary>
        public static void LogIn(BCPlayer.Session s, string user)
        {
            s.Type("BC2D/Main/Login/UserName", user);
            s.Type("BC2D/Main/Login/Password", "123456");
            s.Click("BC2D/Main/Login/LoginButton");
            // Matching the nick the server holds for this user shows the lobby belongs to this
            // account, not one logged in earlier on the same session.
            s.Until(() => Text(s, Lobby + "PlayerInfo/Nick") == s.Server.State.Accounts[user].Player.Nick);
            s.Wait(1f);
        }

        public static string Text(BCPlayer.Session s, string path)
        {
            var go = s.Find(path);
            // Null while the object is absent, so Until conditions can poll before the screen
            // appears.
            return go == null ? null : go.GetComponent<Text>().text;
        }

        public static string Key(string key, params string[] tokens)
        {
            return LanguageManager.api.GetKey(key, tokens);
        }

        public static void UntilMessage(BCPlayer.Session s, string text)
        {
            s.Until(() => Text(s, "BC2D/System/MessageBox/MessageText") == text);
        }
    }
}
