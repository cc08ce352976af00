/*
 * Tests events, the daily wheel, the card puzzle, the shop, the inventory, the ad gift, broadcasts
 * and lobby badges from player1's lobby. InEvents waits for the wheel popup and the third weekly
 * row, both of which open on entry. WheelReady waits for the wheel to reach full scale, and Spin
 * drives the wheel until it closes and reads back the gold it showed. Gold on screen is compared,
 * parsed or formatted with thousands commas, against server account state after waiting for the
 * reply.
 */
using System.Linq;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class EventsShopTests
    {
        const string Weekly = "BC2D/Popup/EventView/WeeklyView/Scroller/";
        const string Wheel = "BC2D/PopupNotify/DailyWheelView";
        const string Puzzle = "BC2D/Popup/CardPuzzleView/";

        /// <summary>In the lobby with the events popup and the daily wheel that entering it opens.</summary>
        static BCPlayer.Session InEvents()
        {
            var s = InLobby("player1");
            // Both must exist, or Row and the wheel helpers would find nothing.
            s.Until(() => s.Find(Wheel) != null && s.Find(Weekly + "PrefabItem_2") != null);
            return s;
        }

        /// <summary>
        /// Row n is the weekly item component on the cell named PrefabItem_n.
        /// </summary>
        static BCWeeklyEventItem Row(BCPlayer.Session s, int row) { return s.Find(Weekly + "PrefabItem_" + row).GetComponent<BCWeeklyEventItem>(); }

        /// <summary>
        /// Builds the click path from the row's ReceiveButton name rather than a fixed child name.
        /// </summary>
        static void Claim(BCPlayer.Session s, int row) { s.Click(Weekly + "PrefabItem_" + row + "/" + Row(s, row).ReceiveButton.name); }

        /// <summary>
        /// Strips thousands commas, so "56,000" gives 56000. long.Parse throws on any other
        /// non-digit.
        /// </summary>
        static long Gold(string text) { return long.Parse(text.Replace(",", "")); }

        /// <summary>The daily wheel popup once it has its results and has opened.</summary>
        static DailyWheelView WheelReady(BCPlayer.Session s)
        {
            var view = s.Find(Wheel).GetComponent<DailyWheelView>();
            // Waits until the popup's scale reaches one, which marks it as opened.
            s.Until(() => view.transform.localScale == Vector3.one);
            return view;
        }

        /// <summary>Spins the wheels (with Skip, or each in turn) until the popup closes; returns the wheels' gold and the total it showed.</summary>
        static long[] Spin(BCPlayer.Session s, DailyWheelView view, bool skip)
        {
            if (skip)
            {
                s.Click(Wheel + "/SkipButton");
            }
            // Without skip, each of the three wheels is spun in turn, after waiting until Wheel n
            // is the last child, the one drawn on top.
            for (int wheel = 1; !skip && wheel <= 3; wheel++)
            {
                s.Until(() => view.transform.GetChild(view.transform.childCount - 1).name == "Wheel" + wheel);
                s.Click(Wheel + "/Wheel" + wheel + "/SpinButton");
            }
            // The popup closes itself, with up to 60 seconds allowed. Afterwards the caller's view
            // still gives the wheel sum first and the total second.
            s.Until(() => s.Find(Wheel) == null, 60f);
            return new[] { Gold(view.WheelBonusTxt.GetComponent<Text>().text), Gold(view.TotalGoldTxt.GetComponent<Text>().text) };
        }

        [Fact]
        public void TwoReachedWeeklyMilestonesAreClaimedAndAnUnreachedOneIsRefused()
        {
            using (var s = InEvents())
            {
                // Row 2's description carries its targets. Its button stays off because that
                // milestone is not reached.
                Assert.Equal(Key("ID_GUI_EVENT_WEEKLY_LOGIN_CATCH_FISH_ALL", "50", "30", "50"), Text(s, Weekly + "PrefabItem_2/EventDesc"));
                Assert.False(Row(s, 2).ReceiveButton.interactable);
                Claim(s, 0);
                Claim(s, 1);
                s.Until(() => Row(s, 1).ReceiveText.text == Key("ID_GUI_ALREADY_RECEIVE"));
                // Claiming rows 0 and 1 takes gold from 50,000 to 56,000, gives one of consumable
                // 2 and clears the weekly badge.
                Assert.Equal("56,000", Text(s, Lobby + "Charge/Gold/Value"));
                Assert.Equal(1, s.Server.State.Accounts["player1"].Player.Consumables[2]);
                Assert.Null(s.Find("BC2D/Popup/EventView/Weekly/NotifyGo"));
            }
        }

        [Fact]
        public void TheDailyWheelsSpinInTurnOrWithSkipAndTheServerCreditsWhatTheyShowTimesTheVipBonus()
        {
            using (var s = InEvents())
            {
                var view = WheelReady(s);
                // player1 has three wheel results and no VIP bonus, so the total equals the wheel
                // sum.
                Assert.Equal(3, s.Server.State.Accounts["player1"].Player.WheelResult.Count);
                var gold = Spin(s, view, false);
                Assert.Equal(gold[0], gold[1]);
                Assert.Equal((50000 + gold[1]).ToMoneyFormat(), Text(s, Lobby + "Charge/Gold/Value"));

                // player2 has two results and a 10% bonus. For example, a wheel sum of 1000 shows
                // 1000 * 110 / 100 = 1100, added to 250,000.
                BCGameController.Api.Logout();
                s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
                LogIn(s, "player2");
                s.Click(Lobby + "Buttons/Event/Feature");
                s.Until(() => s.Find(Wheel) != null);
                view = WheelReady(s);
                Assert.Equal(2, s.Server.State.Accounts["player2"].Player.WheelResult.Count);
                gold = Spin(s, view, true);
                // Skip must leave the time scale back at 1 once the popup closes.
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(gold[0] * 110 / 100, gold[1]);
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == (250000 + gold[1]).ToMoneyFormat());
            }
        }

        [Fact]
        public void PuzzlePiecesAreExchangedForACardAndTooFewAreRefused()
        {
            using (var s = InEvents())
            {
                s.Click(Lobby + "Buttons/CardPuzzle/Feature");
                // player1 holds five pieces of consumable 85. Card row 1 uses four and leaves one,
                // and card row 0 needs more than one, so it is refused and the count stays at one.
                s.Until(() => Text(s, Puzzle + "CardPuzzleQuantityTxt") == "5");
                s.Click(Puzzle + "Scroller/PrefabItem_1/UseButton");
                s.Click("BC2D/System/ConfirmBox/ConfirmButton");
                UntilMessage(s, Key("ID_GUI_CARD_PUZZLE_SUCCESS"));
                Assert.Equal("1", Text(s, Puzzle + "CardPuzzleQuantityTxt"));
                s.Click("BC2D/System/MessageBox/OkButton");

                s.Click(Puzzle + "Scroller/PrefabItem_0/UseButton");
                s.Click("BC2D/System/ConfirmBox/ConfirmButton");
                UntilMessage(s, Key("ID_GUI_CARD_PUZZLE_NOT_ENOUGH"));
                Assert.Equal("1", Text(s, Puzzle + "CardPuzzleQuantityTxt"));
                Assert.Equal(1, s.Server.State.Accounts["player1"].Player.Consumables[85]);
            }
        }

        [Fact]
        public void AnEndedCardPuzzleAnswersThatItExpiredAndHidesItsButton()
        {
            using (var s = InEvents())
            {
                s.Click(Lobby + "Buttons/CardPuzzle/Feature");
                s.Until(() => Text(s, Puzzle + "CardPuzzleQuantityTxt") == "5");
                // Ending puzzle 85 after the popup opens makes the use answer out-of-date, removes
                // the lobby button and keeps all five pieces.
                s.Execute("server endpuzzle 85");
                s.Click(Puzzle + "Scroller/PrefabItem_1/UseButton");
                s.Click("BC2D/System/ConfirmBox/ConfirmButton");
                UntilMessage(s, Key("ID_GUI_CARD_PUZZLE_OUTOFDATE"));
                Assert.Null(s.Find(Lobby + "Buttons/CardPuzzle"));
                Assert.Equal(5, s.Server.State.Accounts["player1"].Player.Consumables[85]);
            }
        }

        [Fact]
        public void WithEveryEventEndedTheLobbySaysThatNoneIsHappeningAndShowsOnlyTheTutorial()
        {
            // Starts before login rather than through InEvents, so events 1 and 31 end first.
            // Replacing event_0_1's raw config with empty details leaves only the tutorial view,
            // with no errors logged.
            using (var s = Play.Start())
            {
                s.Execute("server endevent 1");
                s.Execute("server endevent 31");
                s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
                BCCache.Api.DataConfig.RawDataConfig["event_0_1"] = "{\"items\": {\"type\": 0, \"event_id\": 1, \"details\": []}}";
                LogIn(s, "player1");
                UntilMessage(s, Key("event.is.not.happening"));
                Assert.NotNull(s.Find("BC2D/Popup/EventView/TutorialView"));
                Assert.Null(s.Find("BC2D/Popup/EventView/WeeklyView"));
                Assert.Empty(UnityStandIn.Player.Errors);
            }
        }

        [Fact]
        public void TwoShopItemsAreBoughtAndAPuzzlePieceIsUsedFromTheInventory()
        {
            using (var s = InEvents())
            {
                s.Click(Lobby + "Buttons/Shop/Feature");
                s.Click("BC2D/Popup/ShopView/Scroller/PrefabItem_2/ActionButton");
                s.Click("BC2D/Popup/ShopView/Scroller/PrefabItem_3/ActionButton");
                // Two fly texts mark both purchases done. Gold goes from 50,000 to 49,000 and
                // diamonds from 120 to 110.
                s.Until(() => s.Find("BC2D/System").GetComponentsInChildren<BCFlyText>().Length == 2);
                Assert.Equal("49,000", Text(s, Lobby + "Charge/Gold/Value"));
                Assert.Equal("110", Text(s, Lobby + "Charge/Diamond/Value"));
                s.Click("BC2D/Popup/ShopView/CloseButton");

                s.Click(Lobby + "Buttons/Inventory/Feature");
                Assert.Equal("x3", Text(s, "BC2D/Popup/InventoryView/Scroller/PrefabItem_0/Quantity"));
                Assert.Equal("x6", Text(s, "BC2D/Popup/InventoryView/Scroller/PrefabItem_1/Quantity"));
                // Using the puzzle item from the inventory opens the card puzzle view showing six
                // pieces, one more than before the purchases.
                s.Click("BC2D/Popup/InventoryView/Scroller/PrefabItem_1/ActionButton");
                s.Until(() => Text(s, Puzzle + "CardPuzzleQuantityTxt") == "6");
            }
        }

        [Fact]
        public void TheGiftButtonPlaysAnAdUnderTheGoldLimit()
        {
            using (var s = InEvents())
            {
                // Under the gold limit the gift plays a rewarded ad, which is gone once the
                // watched text flies. At 100,000 the max-gold message shows instead and no ad is
                // played.
                s.Click(Lobby + "Buttons/Gift/Feature");
                Assert.NotNull(s.Find("Advertisement rewardedVideo"));
                s.Until(() => Text(s, "BC2D/System/FlyText") == Key("ID_GUI_ADS_WATCHED"));
                Assert.Null(s.Find("Advertisement rewardedVideo"));

                s.Server.State.ChangeResources("player1", 50000, 0);
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == "100,000");
                s.Click(Lobby + "Buttons/Gift/Feature");
                Assert.Equal(Key("ID_GUI_ADS_MAX_GOLD", "100,000"), Text(s, "BC2D/System/MessageBox/MessageText"));
                Assert.Null(s.Find("Advertisement rewardedVideo"));
            }
        }

        [Fact]
        public void TwoServerBroadcastsScrollAcrossAndGo()
        {
            using (var s = InEvents())
            {
                // Both broadcasts stack as two children in the order sent. The Broadcast object
                // then removes itself within 30 seconds.
                s.Execute("server broadcast ID_GUI_BROADCAST_JACKPOT Sailor 500000");
                s.Execute("server broadcast ID_GUI_BROADCAST_JACKPOT Captain 20000");
                s.Until(() => s.Find("BC2D/System/Broadcast/BroadcastParent") != null && s.Find("BC2D/System/Broadcast/BroadcastParent").transform.childCount == 2);
                var texts = s.Find("BC2D/System/Broadcast/BroadcastParent").GetComponentsInChildren<Text>().Select(t => t.text);
                Assert.Equal(new[] { Key("ID_GUI_BROADCAST_JACKPOT", "Sailor", "500000"), Key("ID_GUI_BROADCAST_JACKPOT", "Captain", "20000") }, texts);
                s.Until(() => s.Find("BC2D/System/Broadcast") == null, 30f);
            }
        }

        [Fact]
        public void TheEventAndCardPuzzleBadgesLightUpWhileThereIsSomethingToTake()
        {
            using (var s = InEvents())
            {
                // Badges appear after login data arrives. Claiming both weekly rows and skipping
                // the wheel clears the event badge, while the card puzzle badge stays lit as its
                // pieces remain.
                s.Until(() => s.Find(Lobby + "Buttons/Event/Notify/BigNotification") != null && s.Find(Lobby + "Buttons/CardPuzzle/Notify/BigNotification") != null);
                Assert.NotNull(s.Find("BC2D/Popup/EventView/Weekly/NotifyGo"));
                Claim(s, 0);
                Claim(s, 1);
                Spin(s, WheelReady(s), true);
                s.Until(() => s.Find(Lobby + "Buttons/Event/Notify/BigNotification") == null);
                Assert.NotNull(s.Find(Lobby + "Buttons/CardPuzzle/Notify/BigNotification"));
            }
        }
    }
}
