using BCPlayer;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MiniGameTests
    {
        const string Buttons = "BC2D/Main/Central/Buttons/";

        static Session InLobby(string user)
        {
            var s = Play.Start();
            s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
            if (user == null)
                s.Click("BC2D/Main/Login/QuickPlayButton");
            else
            {
                s.Type("BC2D/Main/Login/UserName", user);
                s.Type("BC2D/Main/Login/Password", "123456");
                s.Click("BC2D/Main/Login/LoginButton");
            }
            s.Until(() => s.Find(Buttons + "TreasureWheel/Feature") != null);
            s.Wait(1f); // a lobby button takes clicks a second after it is shown
            return s;
        }

        static string Text(Session s, string path)
        {
            var go = s.Find(path);
            return go == null ? null : go.GetComponent<Text>().text;
        }

        [Fact]
        public void TheMiniGameModuleOpensItsPopupAndClosesIt()
        {
            using (var s = InLobby("player1"))
            {
                s.Click(Buttons + "MiniGame/Feature");
                s.Until(() => Text(s, "BC2D/Popup/minigame/Title") == "minigame");
                s.Click("BC2D/Popup/minigame/CloseButton");
                s.Until(() => s.Find("BC2D/Popup/minigame") == null);
            }
        }

        [Fact]
        public void TheTreasureWheelShowsThePlayersTickets()
        {
            using (var s = InLobby("player1"))
            {
                s.Click(Buttons + "TreasureWheel/Feature");
                s.Until(() => Text(s, "BC2D/Popup/mgtreasurewheel/ticket") == "2");
                s.Click("BC2D/Popup/mgtreasurewheel/CloseButton");
                s.Until(() => s.Find("BC2D/Popup/mgtreasurewheel") == null);
            }
        }

        [Fact]
        public void APlayerWithoutTicketsGetsTheServersRefusal()
        {
            using (var s = InLobby(null))
            {
                s.Click(Buttons + "TreasureWheel/Feature");
                s.Until(() => s.Shows("Bạn cần vé để quay vòng quay kho báu."));
                Assert.Null(s.Find("BC2D/Popup/mgtreasurewheel"));
            }
        }
    }
}
