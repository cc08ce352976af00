// Stand-in for the game's chat server (zone "BCChat"): accepts the login of a user with its current web login token; it answers no command yet.
using System.Collections.Generic;

namespace GameServer
{
    public class ChatZone : IZone
    {
        readonly GameState state;

        public ChatZone(GameState state) { this.state = state; }

        public Dictionary<string, object> Login(ClientSession s, string user, string pass, Dictionary<string, object> loginParams)
        {
            state.ZoneLogin(user, pass);
            return new Dictionary<string, object>();
        }

        public Dictionary<string, object> Request(ClientSession s, string cmd, Dictionary<string, object> data)
        {
            throw new ServerError("ID_GUI_UNKNOWN_COMMAND");
        }
    }
}
