/*
 * Lazy singleton for battle-server requests. Init points the base service's SmartFox connection at
 * BCBattleClient and hands it the response and disconnect handlers. It then logs in to the battle
 * server stored in the current account's server info. Each other method sends one named command,
 * with its fields given after the command name as key and value pairs.
 */
using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public class BCBattleService : BCBaseService
    {
        private static BCBattleService _api;

        public static BCBattleService Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new BCBattleService();
                }

                return _api;
            }
        }

        public override void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect, Action<string, Dictionary<string, object>> onWebResponse = null, Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            // The handlers are registered before the login starts, so the login's answers and
            // failures reach them.
            BCBattleClient.Api.RegisterDispatchEvent(onServerResponse, onDisconnect);
            SFConnection = BCBattleClient.Api;
            ExternalConnectionData battleServer = BCModel.Api.AccountInfo.CurrentServer.BattleServer;
            LoginSmartFox(battleServer.ip, battleServer.port, BCModel.Api.AccountInfo.BaseUserName, BCModel.Api.AccountInfo.LoginToken, battleServer.serverId, battleServer.zone, BCConfig.Api.M_Language, BCConfig.Api.M_VersionCode);
        }

        public void SendBroadcastReady(Action<Dictionary<string, object>> onComplete)
        {
            SendRequest(onComplete, "BROADCAST_READY");
        }

        public void SendFishGameStart(Action<Dictionary<string, object>> onComplete, int fishID, int fishGameID, long currentGold)
        {
            // The key names differ in style (FishID beside fish_game_id) and are sent exactly as
            // written.
            SendRequest(onComplete, "FISH_GAME_START", "FishID", fishID, "fish_game_id", fishGameID, "current_gold", currentGold);
        }

        public void SendFishGamePlay(Action<Dictionary<string, object>> onComplete, int oneTwoThreeID, long currentGold)
        {
            SendRequest(onComplete, "FISH_GAME_PLAY", "one_two_three_id", oneTwoThreeID, "current_gold", currentGold);
        }

        public void SendFishGameQuit(Action<Dictionary<string, object>> onComplete, long currentGold)
        {
            SendRequest(onComplete, "FISH_GAME_QUIT", "current_gold", currentGold);
        }

        public void SendChangeGunIngame(Action<Dictionary<string, object>> onComplete, int gunID)
        {
            SendRequest(onComplete, "CHANGE_GUN_INGAME", "GunID", gunID);
        }
    }
}
