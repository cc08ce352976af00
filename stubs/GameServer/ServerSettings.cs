// Stand-in for the game's servers: the settings of one stand-in server process.
namespace GameServer
{
    public enum ServiceConfigMode { Normal, Empty, ErrorCode }

    public class ServerSettings
    {
        /// <summary>Address the server binds to and names in its URLs: loopback.</summary>
        public string Host = "127.0.0.1";
        /// <summary>HTTP port; 0 takes a free one.</summary>
        public int Port;
        /// <summary>Socket (SmartFox) port; 0 takes a free one.</summary>
        public int SocketPort;
        public ServiceConfigMode ServiceConfig = ServiceConfigMode.Normal;
        public bool Maintain;
        public string MaintainTitle = "Bảo trì";
        public string MaintainMessage = "Máy chủ đang bảo trì, vui lòng quay lại sau.";
        public bool ForceUpdate;
        public string ForceUpdateMessage = "Đã có phiên bản mới, vui lòng cập nhật.";
        public string ForceUpdateUrl = "https://example.invalid/update";
        /// <summary>Names the EGT store ("errorKey_egt") and the Facebook fanpage ("fb_fanpage"), both on this server, in the service config.</summary>
        public bool WebPages;
        /// <summary>The service config's afk_kick_seconds: how long a player may idle in battle.</summary>
        public int AfkKickSeconds = 300;
        /// <summary>Each battle table spawns fish this often, keeps a fish this long, and clears the table for a parade every ParadeEvery-th spawn (0: never).</summary>
        public float FishSpawnSeconds = 3f;
        public float FishLifeSeconds = 30f;
        public int ParadeEvery = 10;
        /// <summary>A challenge's battle lasts this long (0: its BattleDuration in challenge_config.json); each entry starts with this battle gold.</summary>
        public int ChallengeSeconds;
        public long ChallengeGold = 1000;
        /// <summary>Every CardDropEvery-th fish a player catches drops an effect card; a boss comes every BossEverySeconds (0: only by the server verb);
        /// the room quest asks for RoomQuestFish fish and pays its finisher RoomQuestReward; a lucky match quest of rank N asks for N * UserQuestFish fish.</summary>
        public int CardDropEvery = 10;
        public int BossEverySeconds = 300;
        public int RoomQuestFish = 5;
        public long RoomQuestReward = 1000;
        public int UserQuestFish = 5;
    }
}
