using System.Linq;
using BCPlayer;
using GameServer;
using Studio.BC;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        public const string View = "BC2D/BattleCanvasGo/Battle/Battle/";
        const string MyDesk = View + "Desk0/";

        /// <summary>Logs the user in and enters a fishing room from the lobby, as a user does.</summary>
        public static Session Enter(string user, ServerSettings settings = null)
        {
            var s = Play.Start(settings);
            s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
            s.Type("BC2D/Main/Login/UserName", user);
            s.Type("BC2D/Main/Login/Password", "123456");
            s.Click("BC2D/Main/Login/LoginButton");
            s.Until(() => s.Find("BC2D/Main/Central/Buttons/BanCa/Feature") != null);
            s.Wait(1.1f);
            s.Click("BC2D/Main/Central/Buttons/BanCa/Feature");
            s.Until(() => s.Find(MyDesk + "GoldText") != null);
            return s;
        }

        public static string Text(Session s, string path)
        {
            var go = s.Find(path);
            return go == null ? null : go.GetComponent<Text>().text;
        }

        [Fact]
        public void EnteringARoomShowsMySeatAndFishSwimInThenAParadeAfterTheTableIsCleared()
        {
            using (var s = Enter("player1", new ServerSettings { FishSpawnSeconds = 1, ParadeEvery = 3 }))
            {
                Assert.Equal("Captain", Text(s, MyDesk + "NickText"));
                Assert.Equal("50,000", Text(s, MyDesk + "GoldText"));
                Assert.Equal("10", Text(s, MyDesk + "Gun/gun_1/root/body/Number/Text"));
                s.Until(() => BCBattleController.Api.FishManager.Count > 0);
                var fish = BCBattleController.Api.FishManager.Values.First();
                float x = fish.transform.position.x;
                s.Wait(0.5f);
                Assert.NotEqual(x, fish.transform.position.x);
                s.Until(() => BCBattleController.Api.FishManager.Values.Count(f => f.GetPathFish().PathKind == PATH_KIND.PARADE_FISH) == 3);
            }
        }
    }
}
