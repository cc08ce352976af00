// Stand-in for the game's servers: the minigames' web commands (GET_MINI_GAME_INFO), answered from the player's state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class MiniGames
    {
        public const int TreasureWheel = 3;

        /// <summary>GET_MINI_GAME_INFO (uid, serverId, mini_game_type): the treasure wheel spins on tickets, so a player with none is
        /// refused, with a message in the account's language (the client shows it as it is).</summary>
        public static object Info(GameState state, JObject data)
        {
            int uid = (int?)data["uid"] ?? 0;
            var account = state.Accounts.Values.FirstOrDefault(a => a.Uid == uid);
            if (account == null || account.Player == null) throw new ServerError(3, "ID_GUI_LOGIN_USER_NOT_FOUND");
            if (((int?)data["mini_game_type"] ?? 0) != TreasureWheel) throw new ServerError(2, "ID_GUI_WEB_BAD_REQUEST");
            if (account.Player.Ticket <= 0) throw new ServerError(21, Localize(account.Language, "ID_GUI_TREASURE_WHEEL_NO_TICKET"));
            return new Dictionary<string, object> { { "mini_game_type", TreasureWheel }, { "ticket", account.Player.Ticket } };
        }

        /// <summary>The text of the key in the game's own localisation for the language, or the key.</summary>
        static string Localize(string language, string key)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localize", "localize." + language + ".json");
            var texts = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            return (string)texts[key] ?? key;
        }
    }
}
