/*
 * Tests the challenge and tournament battles, which run in their own server zone with separate
 * battle gold, points and rank. Entered presets points, starts the challenge from the server, and
 * enters it from the start notice. RunOutOfGold and BackFromTheList build on Entered to reach the
 * quick-buy popup that opens when battle gold runs out. The tests compare labels under the
 * challenge info panel with the server's Challenge records, and check that the account's own gold
 * is unchanged.
 */
using System.Linq;
using BCPlayer;
using GameServer;
using Studio;
using Studio.BC;
using Xunit;
using static Game.Tests.BattleTests;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class ChallengeBattleTests
    {
        const string Notice = "BC2D/PopupNotify/ChallengeNotifyView/";
        const string Info = View + "Challenge/";
        /// <summary>
        /// Inside this class Gold names this label path and hides BattleTests.Gold, so battle gold
        /// is compared as text.
        /// </summary>
        const string Gold = View + "Desk0/GoldText";
        const string QuickBuy = "BC2D/Popup/ChallengeQuickBuyView/";

        /// <summary>player1, registered for the challenge, enters it from its start notice.</summary>
        static Session Entered(int id, ServerSettings settings, string rival = null)
        {
            var s = InLobby("player1", settings);
            // Points are set before the start so the rank is known: a rival's 15 against player1's
            // 0.
            var points = s.Server.Challenge.Challenges[id].Points;
            if (rival != null) points[s.Server.State.Accounts[rival]] = 15;
            points[s.Server.State.Accounts["player1"]] = 0;
            s.Execute("server challenge " + id + " start");
            s.Until(() => Text(s, Notice + "DescText") == Key("ID_MESSAGE_CHALLENGE_NOTIFY_DESC"));
            s.Click(Notice + "EnterButton");
            // Entering is complete once the rank label has text.
            s.Until(() => !string.IsNullOrEmpty(Text(s, Info + "Rank")));
            return s;
        }

        static void RunOutOfGold(Session s)
        {
            // With 10 battle gold, one shot at the default bet of 10 leaves 0, and the next shot
            // opens the quick buy.
            ShootUp(s);
            s.Until(() => Text(s, Gold) == "0");
            ShootUp(s);
            s.Until(() => s.Find(QuickBuy) != null);
        }

        [Fact]
        public void EnteredFromTheStartNoticeMyCatchesCountAsBattlePointsAndLiftMyRank()
        {
            using (var s = Entered(1, new ServerSettings { FishSpawnSeconds = 1, ParadeEvery = 0 }, "player2"))
            {
                // With the rival at 15 and player1 at 0, player1 is second of two.
                Assert.Equal("2", Text(s, Info + "Rank"));
                Assert.Equal("2", Text(s, Info + "TotalPlayer"));
                Assert.Equal("0", Text(s, Info + "BattlePoint"));
                // Battle gold starts at 1,000, apart from the account's 50,000.
                Assert.Equal("1,000", Text(s, Gold));
                string timeLeft = Text(s, Info + "TimeLeft/TimeLeftText");
                // The time label starts just above three minutes.
                Assert.StartsWith("00:03:0", timeLeft);
                BCFish fish = null;
                s.Until(() => (fish = OnScreen(1)) != null);
                while (fish.CurrentState == FISH_STATE.SWIM) ShootAt(s, fish);
                // The catch brings 20 points, above the rival's 15, so player1 moves to first.
                s.Until(() => Text(s, Info + "BattlePoint") == "20");
                Assert.Equal("1", Text(s, Info + "Rank"));
                // The fixed-width hh:mm:ss text compares in time order, so a smaller string means
                // the clock ran down.
                Assert.True(string.CompareOrdinal(Text(s, Info + "TimeLeft/TimeLeftText"), timeLeft) < 0);
                // Battle catches leave the account's gold as it was.
                Assert.Equal(50000, s.Server.State.Accounts["player1"].Player.Gold);
            }
        }

        [Fact]
        public void InAChallengeABombFishTakesTheFishAroundItForBattleGoldAndBattlePoints()
        {
            using (var s = Entered(1, new ServerSettings { FishSpawnSeconds = 1, ParadeEvery = 0 }))
            {
                var c = s.Server.Challenge.Challenges[1];
                var seat = (ChallengeSeat)c.Rooms.Seat("player1");
                var battle = BCBattleController.Api;
                // At least two small fish (kinds below 3) must overlap the screen before the bomb
                // is spawned among them.
                s.Until(() => battle.FishManager.Values.Count(f => f.FishKind < 3 && battle.CheckOverlapFish(f.GetRect())) >= 2);
                Assert.True(c.Rooms.SpawnFish("player1", 3, 0, false));
                BCFish bomb = null;
                s.Until(() => (bomb = OnScreen(3)) != null);
                // Ids of those fish, kept so the server's table can be checked for them later.
                var around = battle.FishManager.Values.Where(f => f.FishKind < 3 && battle.CheckOverlapFish(f.GetRect())).Select(f => f.FishId).ToList();
                int shots = 0;
                // shots counts every shot taken at the bomb, each costing 10 battle gold.
                for (; bomb.CurrentState == FISH_STATE.SWIM; shots++) ShootAt(s, bomb);
                // The server's table must no longer hold any of the recorded fish.
                s.Until(() => around.All(id => !seat.Table.Fish.ContainsKey(id)));
                long points = c.Points[seat.Account];
                s.Until(() => Text(s, Info + "BattlePoint") == points.ToMoneyFormat());
                Assert.True(points > 3 * 10);
                // Battle gold gains exactly the points: for example, 5 shots and 60 points give
                // 1000 - 50 + 60 = 1010.
                Assert.Equal(1000 - shots * 10 + points, seat.BattleGold);
                Assert.Equal(seat.BattleGold.ToMoneyFormat(), Text(s, Gold));
                Assert.Equal(50000, seat.Account.Player.Gold);
            }
        }

        /// <summary>Leaves the battle by the button, back to the challenge list, and enters the challenge again from it.</summary>
        static void BackFromTheList(Session s, string leave)
        {
            const string enter = "BC2D/Popup/ChallengeView/Scroller/prefabCell_1/EnterButton";
            s.Click(leave);
            s.Until(() => s.Find(enter) != null);
            Assert.Null(s.Find("BC2D/BattleCanvasGo"));
            s.Click(enter);
            // Entering again shows battle gold at 10, even after a buy, and the list is closed.
            s.Until(() => Text(s, Gold) == "10");
            Assert.Null(s.Find("BC2D/Popup/ChallengeView"));
            // Ends at the quick buy again, so callers read its texts.
            RunOutOfGold(s);
        }

        [Fact]
        public void OutOfBattleGoldClosingTheQuickBuyQuitsToTheListABuyAddsItsGoldOnceAndComingBackNoneIsLeft()
        {
            using (var s = Entered(2, new ServerSettings { ChallengeGold = 10 }))
            {
                RunOutOfGold(s);
                BackFromTheList(s, QuickBuy + "CloseButton");
                // One quick buy is left, and it gives 1,000 battle gold.
                Assert.Equal(Key("ID_GUI_CHALLENGE_QUICK_BUY_BUY_GOLD_LEFT", "1"), Text(s, QuickBuy + "BuyMoreText"));
                Assert.Equal(Key("ID_GUI_CHALLENGE_QUICK_BUY_GOLD_RECEIVE", "1000"), Text(s, QuickBuy + "GoldReceiveText"));
                s.Click(QuickBuy + "PurchaseButton");
                s.Until(() => Text(s, Gold) == "1,000");
                // player1's 120 gems drop by 10 for the buy.
                Assert.Equal(120 - 10, s.Server.State.Accounts["player1"].Player.Gem);

                BackFromTheList(s, View + "Quit");
                // After the buy, leaving and entering again shows that no buy is left and there is
                // no purchase button.
                Assert.Equal(Key("ID_GUI_OUT_OF_QUICK_BUY_NUMBER"), Text(s, QuickBuy + "BuyMoreText"));
                Assert.Null(s.Find(QuickBuy + "PurchaseButton"));
            }
        }

        [Fact]
        public void WithNoQuickBuyLeftClosingTheQuickBuyQuitsToTheList()
        {
            using (var s = Entered(2, new ServerSettings { ChallengeGold = 10 }))
            {
                // Marks one buy as already used by player1, so none remains.
                s.Server.Challenge.Challenges[2].Bought[s.Server.State.Accounts["player1"]] = 1;
                BackFromTheList(s, View + "Quit");
                Assert.Equal(Key("ID_GUI_OUT_OF_QUICK_BUY_NUMBER"), Text(s, QuickBuy + "BuyMoreText"));
                // Closing the quick buy with none left returns to the challenge list.
                s.Click(QuickBuy + "CloseButton");
                s.Until(() => s.Find("BC2D/Popup/ChallengeView") != null);
            }
        }

        [Fact]
        public void WhenTheChallengeTimeRunsOutTheResultShowsMyPointsAndRankAndAcceptingLeavesTheChallengeServer()
        {
            using (var s = Entered(1, new ServerSettings { ChallengeSeconds = 2 }))
            {
                const string end = "BC2D/PopupNotify/EndChallengeView/";
                // The 2 second challenge ends with player1 idle; the result carries points 0 and
                // rank 1, and the battle and the list are closed.
                s.Until(() => Text(s, end + "EndChallengeText") == string.Format(Key("ID_GUI_CHALLENGE_END"), "0", "1"));
                Assert.Null(s.Find("BC2D/BattleCanvasGo"));
                Assert.Null(s.Find("BC2D/Popup/ChallengeView"));
                s.Click(end + "AcceptButton");
                Assert.Null(s.Find(end));
                Assert.NotNull(s.Find(Lobby));
                // After accepting, the external service connection closes.
                s.Until(() => !BCExternalService.Api.IsConnected());
            }
        }

        [Fact]
        public void ADroppedChallengeConnectionShowsItsMessageInTheLobbyAndATournamentNoticeThenEntersItsBattle()
        {
            using (var s = Entered(1, null))
            {
                // Drops player1's challenge zone connection; its message then shows with the lobby
                // present.
                s.Server.Socket.Drop("player1", ChallengeZone.Zone);
                UntilMessage(s, Key("ID_GUI_CONNECTION_UNKNOWN"));
                Assert.Null(s.Find("BC2D/BattleCanvasGo"));
                Assert.NotNull(s.Find(Lobby));
                s.Click("BC2D/System/MessageBox/OkButton");
                // Starts a tournament from the server, and its notice offers to enter now.
                s.Execute("server tournament 1 2");
                s.Until(() => Text(s, Notice + "DescText") == Key("ID_MESSAGE_TOURNAMENT_NOTIFY_DESC"));
                Assert.Equal(Key("ID_GUI_ENTER_NOW"), Text(s, Notice + "EnterButton"));
                s.Click(Notice + "EnterButton");
                // A table count of one player shows that the tournament battle was entered.
                s.Until(() => Text(s, Info + "TotalPlayer") == "1");
                Assert.True(BCConfig.Api.TournamentGameState());
                // Leaves the tournament before the session ends.
                BCTournamentController.Api.Leave();
            }
        }

        [Fact]
        public void TheTournamentViewShowsEachClassAndOnceJoinedItsButtonShowsJoinedWhenATournamentStarts()
        {
            const string view = "BC2D/Popup/TournamentView/";
            using (var s = InLobby("player1", null))
            {
                // With these arguments the info text shows class 1 in state 1 and class 2 in state
                // 0.
                s.Execute("server tournament 1 1");
                s.Click(Lobby + "Buttons/ThachDau/Feature");
                s.Click("BC2D/Popup/NonBattleView/Mode_3");
                s.Until(() => !string.IsNullOrEmpty(Text(s, view + "InfoText")));
                // One line per class, joined by a newline.
                Assert.Equal(Key("ID_GUI_TOURNAMENT_CLASS", "1", Key("ID_GUI_CHALLENGE_STATE_1"), "0") + "\n"
                    + Key("ID_GUI_TOURNAMENT_CLASS", "2", Key("ID_GUI_CHALLENGE_STATE_0"), "0"), Text(s, view + "InfoText"));
                s.Click(view + "JoinButton");
                // Joining sets the tournament game state, and the button then reads join.
                s.Until(() => BCConfig.Api.TournamentGameState());
                Assert.Equal(Key("ID_GUI_TOURNAMENT_JOIN"), Text(s, view + "JoinButton"));
                s.Execute("server tournament 1 2");
                // After the second server command the button shows joined.
                s.Until(() => Text(s, view + "JoinButton") == Key("ID_GUI_TOURNAMENT_JOINED"));
                BCTournamentController.Api.Leave();
            }
        }
    }
}
