/*
 * Checks the lobby's mini-game buttons from a logged-in session: one loads a module into a popup,
 * and the treasure wheel either shows the player's tickets or, with none, the server's refusal.
 */
using Xunit;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class MiniGameTests
    {
        [Fact]
        public void TheMiniGameButtonLoadsItsModuleIntoAPopup()
        {
            using (var s = InLobby())
            {
                s.Click(Lobby + "Buttons/MiniGame/Feature");
                // Waiting for the loading overlay to go away as well as the popup to appear means
                // the module has finished loading.
                s.Until(() => s.Find("BC2D/Popup/minigame") != null && s.Find("BC2D/System/Loading") == null);
            }
        }

        [Fact]
        public void TheTreasureWheelShowsThePlayersTickets()
        {
            using (var s = InLobby())
            {
                s.Click(Lobby + "Buttons/TreasureWheel/Feature");
                s.Until(() => Text(s, "BC2D/Popup/mgtreasurewheel/ticket") == "2");
            }
        }

        [Fact]
        public void APlayerWithoutTicketsGetsTheServersRefusal()
        {
            using (var s = InLobby())
            {
                // The ticket count is changed on the server before the click, so the refusal comes
                // from the server.
                s.Server.State.Accounts["player1"].Player.Ticket = 0;
                s.Click(Lobby + "Buttons/TreasureWheel/Feature");
                // The refusal is compared to the server's literal text instead of a localised key.
                UntilMessage(s, "Bạn cần vé để quay vòng quay kho báu.");
                Assert.Null(s.Find("BC2D/Popup/mgtreasurewheel"));
            }
        }
    }
}
