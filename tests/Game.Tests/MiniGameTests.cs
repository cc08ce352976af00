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

        /// <summary>Clicks the lobby button, waits for the popup's child to show the text, then closes the popup.</summary>
        static void OpenAndClose(Session s, string button, string popup, string child, string text)
        {
            s.Click(Buttons + button + "/Feature");
            s.Until(() => Text(s, "BC2D/Popup/" + popup + "/" + child) == text);
            s.Click("BC2D/Popup/" + popup + "/CloseButton");
            s.Until(() => s.Find("BC2D/Popup/" + popup) == null);
        }

        [Fact]
        public void TheMiniGameModuleOpensItsPopupAndClosesIt()
        {
            using (var s = InLobby("player1"))
                OpenAndClose(s, "MiniGame", "minigame", "Title", "minigame");
        }

        [Fact]
        public void TheTreasureWheelShowsThePlayersTickets()
        {
            using (var s = InLobby("player1"))
                OpenAndClose(s, "TreasureWheel", "mgtreasurewheel", "ticket", "2");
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
