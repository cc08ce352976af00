/*
 * Drives the challenge feature from a lobby session. Each test opens the challenge list, clicks
 * cells and the detail popup by scene path, and waits with Until for the server's answer before
 * asserting. Server console commands sent with Execute change gold, end or start challenges, kick
 * the player or start PK events partway through, so the client's response to changes pushed from
 * the server is checked.
 */
using Studio;
using Studio.BC;
using Xunit;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class ChallengeTests
    {
        /// <summary>
        /// Each prefix ends in a slash because every use appends a child name directly.
        /// </summary>
        const string List = "BC2D/Popup/ChallengeView/Scroller/";
        const string Detail = "BC2D/PopupNotify/ChallengeDetailView/";
        const string Notice = "BC2D/PopupNotify/ChallengeNotifyView/";

        /// <summary>
        /// Opens the list from the lobby's challenge feature and the second mode button, then waits
        /// until cell 1 exists, so callers can rely on cells 0 and 1 both being built.
        /// </summary>
        static void OpenList(BCPlayer.Session s)
        {
            s.Click(Lobby + "Buttons/ThachDau/Feature");
            s.Click("BC2D/Popup/NonBattleView/Mode_2");
            s.Until(() => s.Find(List + "prefabCell_1") != null);
        }

        [Fact]
        public void TheListShowsEachChallengeWithItsStateAndItsDetailHasThreeTabs()
        {
            using (var s = InLobby())
            {
                OpenList(s);
                // Cell 0 starts in state 0, and cell 1 starts with no registered players.
                Assert.Equal(LanguageManager.api.GetKey("ID_GUI_CHALLENGE_STATE_0"), Text(s, List + "prefabCell_0/txtState"));
                Assert.Equal("0", Text(s, List + "prefabCell_1/txtPlayer"));

                s.Click(List + "prefabCell_0/DetailButton");
                // The reward tab is the default. Waiting for the second rank row's text means the
                // reward list has filled, not just opened.
                s.Until(() => Text(s, Detail + "Reward/Scroller/prefabCell_1/txtRank") == "2-10");
                Assert.Equal("5000", Text(s, Detail + "Reward/Scroller/prefabCell_0/txtGold"));
                Assert.Equal("1", Text(s, Detail + "Reward/Scroller/prefabCell_1/txtMedal"));
                s.Click(Detail + "Tabs/Content");
                Assert.Equal("00:03:00", Text(s, Detail + "Content/txtTime"));
                Assert.Equal("1000", Text(s, Detail + "Content/txtGold"));
                // Switching to the Content tab takes the reward list out of the scene, so Find
                // returns null.
                Assert.Null(s.Find(Detail + "Reward"));
                s.Click(Detail + "Tabs/Leaderboard");
                s.Until(() => s.Find(Detail + "NoLeaderBoardDataText") != null);
                Assert.NotNull(s.Find(Detail + "Tabs/Leaderboard/Selected"));
            }
        }

        [Fact]
        public void RegisteringPaysTheFeeAndJoinsTheLeaderboardWhileAClosedChallengeOrAMissingFeeIsRefused()
        {
            using (var s = InLobby())
            {
                OpenList(s);
                s.Click(List + "prefabCell_0/RegisterButton");
                // The Enter button replacing Register shows the server accepted the registration.
                // The player count goes from 0 to 1, and gold drops by the 1000 shown in cell 0's
                // Content tab, from 50,000 to 49,000.
                s.Until(() => s.Find(List + "prefabCell_0/EnterButton") != null);
                Assert.Equal("1", Text(s, List + "prefabCell_0/txtPlayer"));
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == "49,000");
                s.Click(List + "prefabCell_0/DetailButton");
                s.Click(Detail + "Tabs/Leaderboard");
                s.Until(() => Text(s, Detail + "Leaderboard/Scroller/prefabCell_0/txtName") == "Captain");
                s.Click(Detail + "CloseButton");
                s.Click(List + "prefabCell_1/DetailButton");
                s.Click(Detail + "Tabs/Leaderboard");
                s.Until(() => s.Find(Detail + "NoLeaderBoardDataText") != null);
                // Clicking the already selected Leaderboard tab again must leave the no-data text
                // in place.
                s.Click(Detail + "Tabs/Leaderboard");
                Assert.NotNull(s.Find(Detail + "NoLeaderBoardDataText"));
                s.Click(Detail + "CloseButton");

                // The console changes player1's gold so that the next registration, for cell 1,
                // falls short of its fee and is refused.
                s.Execute("server gold player1 0 -120");
                s.Click(List + "prefabCell_1/RegisterButton");
                UntilMessage(s, Key("ID_GUI_CHALLENGE_NOT_ENOUGH_FEE"));
                s.Click("BC2D/System/MessageBox/OkButton");

                // Ending challenge 2 on the server is pushed to the open list, and cell 1 turns to
                // state 2. Registering then fails as closed and leaves challenge 2's points empty
                // on the server.
                s.Execute("server challenge 2 end");
                s.Until(() => Text(s, List + "prefabCell_1/txtState") == LanguageManager.api.GetKey("ID_GUI_CHALLENGE_STATE_2"));
                s.Click(List + "prefabCell_1/RegisterButton");
                UntilMessage(s, Key("ID_GUI_CHALLENGE_CLOSED"));
                Assert.Empty(s.Server.Challenge.Challenges[2].Points);

                // A kick shows its message and returns to login. As player2, cell 0 still offers
                // Register, so player1's registration does not carry over to another account.
                s.Execute("server kick player1 bye");
                s.Until(() => Text(s, "BC2D/System/MessageBox/MessageText") == "bye");
                s.Click("BC2D/System/MessageBox/OkButton");
                s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
                LobbySteps.LogIn(s, "player2");
                OpenList(s);
                Assert.NotNull(s.Find(List + "prefabCell_0/RegisterButton"));
            }
        }

        [Fact]
        public void AChallengeStartNoticeAfterATournamentNoticeLeadsAnUnregisteredPlayerToTheList()
        {
            using (var s = InLobby())
            {
                // The tournament notice comes first. The challenge start notice then replaces its
                // text in the same view, and its button reads register-now because this player has
                // not registered.
                s.Execute("server tournament 2 2");
                s.Until(() => Text(s, Notice + "DescText") == LanguageManager.api.GetKey("ID_MESSAGE_TOURNAMENT_NOTIFY_DESC"));
                s.Execute("server challenge 2 start");
                s.Until(() => Text(s, Notice + "DescText") == LanguageManager.api.GetKey("ID_MESSAGE_CHALLENGE_REGISTER_NOTIFY_DESC"));
                Assert.Equal(LanguageManager.api.GetKey("ID_GUI_REGISTER_NOW"), Text(s, Notice + "EnterButton"));
                // Entering from the notice opens the list with cell 1 in state 1 and closes the
                // notice.
                s.Click(Notice + "EnterButton");
                s.Until(() => Text(s, List + "prefabCell_1/txtState") == LanguageManager.api.GetKey("ID_GUI_CHALLENGE_STATE_1"));
                Assert.Null(s.Find(Notice));
            }
        }

        [Fact]
        public void ThePKButtonShowsOnceAPKEventOfTheConfigStarts()
        {
            using (var s = InLobby())
            {
                // The controller takes PK id 9 but shows no button. Id 1 does show one, so the
                // button depends on which event starts.
                s.Execute("server pk 9");
                s.Until(() => BCPKController.Api.PKID == 9);
                Assert.Null(s.Find(Lobby + "Buttons/PK"));
                s.Execute("server pk 1");
                s.Until(() => s.Find(Lobby + "Buttons/PK") != null);
            }
        }
    }
}
