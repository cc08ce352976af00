// Stand-in for the game's socket servers: a zone that the SmartFox clients log in to (game, battle, challenge, chat).
using System.Collections.Generic;

namespace GameServer
{
    public interface IZone
    {
        /// <summary>Accepts the login (throws ServerError(messageKey) to refuse); returns extra fields for the login answer (may be empty).</summary>
        Dictionary<string, object> Login(ClientSession s, string user, string pass, Dictionary<string, object> loginParams);

        /// <summary>Returns the answer params (sent with the same cmd; "ec":0 added when absent), or null for no answer; ServerError(ec, es) answers {"ec","es"}.</summary>
        Dictionary<string, object> Request(ClientSession s, string cmd, Dictionary<string, object> data);
    }

    /// <summary>A zone that follows its sessions: told after each login answer and when a session leaves.</summary>
    public interface ISessionZone : IZone
    {
        /// <summary>After the login answer is sent: pushes such as GET_USER_INFO go here.</summary>
        void LoggedIn(ClientSession s);

        /// <summary>The session logged out or its connection closed.</summary>
        void Left(ClientSession s);
    }
}
