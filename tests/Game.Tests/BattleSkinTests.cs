/*
 * Drives the battle's gun and wing skin screens through a client session against a test server,
 * and checks both what the client shows and what the server records. Each test enters a room with
 * Enter, changes account state directly on the server (rentals, gems, gold), then waits for the
 * client to catch up before clicking. UseSilverGun is shared by tests that need gun 2 equipped,
 * and it only works once the server has granted that gun.
 */
using GameServer;
using Studio.BC;
using Xunit;
using static Game.Tests.BattleTests;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class BattleSkinTests
    {
        /// <summary>
        /// Path of my own seat's gun holder; the equipped gun appears under it as gun_N.
        /// </summary>
        const string Desk = View + "Desk0/Gun/";
        const string Guns = "BC2D/Popup/ChangeSkinIngameView/";
        /// <summary>
        /// Second entry in the gun scroller, the one that holds gun 2.
        /// </summary>
        const string SilverGun = Guns + "Scroller/PrefabGun_1/";

        /// <summary>Once the game knows I have it.</summary>
        static void UseSilverGun(BCPlayer.Session s)
        {
            // The grant reaches the client's model after the server, so clicking before gun 2 is
            // in the active list would hit a locked entry.
            s.Until(() => BCModel.Api.Player.InfoBase.GunActiveList.ContainsKey(2));
            s.Click(View + "Skin");
            s.Click(SilverGun + "Gun_2");
            // Waiting for the seat to redraw with gun_2 confirms the choice took effect before the
            // popup is closed.
            s.Until(() => s.Find(Desk + "gun_2") != null);
            s.Click(Guns + "CloseButton");
        }

        [Fact]
        public void ARentedWingAndGunAreTakenAtTheTableAndShownAtMySeat()
        {
            using (var s = Enter("player1"))
            {
                var me = s.Server.State.Accounts["player1"].Player;
                // As these tests use Rent, kind 2 with id 1 grants wing 1 and kind 1 with id 2
                // grants gun 2, and the last argument sets how long the rental lasts.
                s.Server.State.Lobby.Rent("player1", 2, 1, 600);
                s.Server.State.Lobby.Rent("player1", 1, 2, 600);
                s.Until(() => BCModel.Api.Player.InfoBase.WingActiveList.ContainsKey(1));
                s.Click(View + "Wing");
                s.Click("BC2D/Popup/ChangeWingView/Scroller/PrefabWing_0/wing_1");
                s.Until(() => s.Find(Desk + "WingContainer/wing_1") != null);
                Assert.Equal(1, me.ActiveWing);
                Assert.NotNull(s.Find("BC2D/Popup/ChangeWingView/Scroller/PrefabWing_0/SelectedObject"));
                s.Click("BC2D/Popup/ChangeWingView/CloseButton");
                UseSilverGun(s);
                // The silver gun's bullet value reads 100, where the default gun starts at 10.
                Assert.Equal("100", Text(s, Desk + "gun_2/root/body/Number/Text"));
                // The server's record of the active gun can lag the client, so it is polled rather
                // than asserted.
                s.Until(() => me.ActiveGun == 2);
            }
        }

        [Fact]
        public void BuyingAGunIsRefusedWithoutEnoughGemsThenTakesItsPriceAndUnlocksItAsDoesAWing()
        {
            using (var s = Enter("player2"))
            {
                var me = s.Server.State.Accounts["player2"].Player;
                // player2 starts with 800 gems, so taking 750 leaves 50, below the gun's price of
                // 100 shown on the confirm popup.
                s.Server.State.ChangeResources("player2", 0, -750);
                s.Click(View + "Skin");
                s.Click(SilverGun + "GunAvatar");
                Assert.Equal(Key("ID_ITEM_GUN_NAME_2"), Text(s, "BC2D/PopupNotify/ChangeSkinItemInfoView/GunName"));
                s.Click("BC2D/PopupNotify/ChangeSkinItemInfoView/CloseButton");
                s.Click(SilverGun + "GunLock");
                Assert.Equal("100", Text(s, "BC2D/PopupNotify/BuySkinItemConfirm/PurchaseValue"));
                s.Click("BC2D/PopupNotify/BuySkinItemConfirm/PurchaseButton");
                s.Until(() => Text(s, Guns + "ErrorText") == Key("ID_GUI_NOT_ENOUGH_GEM"));
                // The refused purchase took nothing: the gem count is still 50.
                Assert.Equal(50, me.Gem);
                // 50 + 500 = 550 gems, enough for the 100 gem gun, which leaves 450 after the
                // purchase.
                s.Server.State.ChangeResources("player2", 0, 500);
                s.Click(SilverGun + "GunLock");
                s.Click("BC2D/PopupNotify/BuySkinItemConfirm/PurchaseButton");
                s.Until(() => Text(s, "BC2D/PopupNotify/EquipmentUnlockSuccess/GunNameText") == Key("ID_ITEM_GUN_NAME_2"));
                Assert.Equal(450, me.Gem);
                // Once bought, the lock overlay is gone from the scroller entry.
                Assert.Null(s.Find(SilverGun + "GunLock"));
                // Choosing the gun on the unlock popup equips it and closes the popup.
                s.Click("BC2D/PopupNotify/EquipmentUnlockSuccess/GUN_2");
                s.Until(() => s.Find("BC2D/PopupNotify/EquipmentUnlockSuccess") == null);
                Assert.Equal(2, me.ActiveGun);
                s.Click(Guns + "WingScroller/PrefabWing_0/LockObject");
                s.Click("BC2D/PopupNotify/BuySkinItemConfirm/PurchaseButton");
                s.Until(() => Text(s, "BC2D/PopupNotify/EquipmentUnlockSuccess/GunNameText") == Key("ID_ITEM_WING_NAME_1"));
                // The wing costs 50 gems: 450 before, 400 after.
                Assert.Equal(400, me.Gem);
                s.Click("BC2D/PopupNotify/EquipmentUnlockSuccess/WING_1");
                // The seat's wing and the server's record are polled together because either may
                // arrive last.
                s.Until(() => s.Find(Desk + "WingContainer/wing_1") != null && me.ActiveWing == 1);
            }
        }

        [Fact]
        public void ARentedGunRunningOutInBattleFallsBackToTheDefaultGun()
        {
            using (var s = Enter("player1", new ServerSettings { FishSpawnSeconds = 1 }))
            {
                // A rental length of 4 runs out during the test, unlike the 600 used above.
                s.Server.State.Lobby.Rent("player1", 1, 2, 4);
                s.Until(() => BCModel.Api.Player.InfoBase.GunActiveList.ContainsKey(2));
                s.Click(View + "Skin");
                s.Click(SilverGun + "Gun_2");
                s.Until(() => s.Find(Desk + "gun_2") != null);
                // The expiry notice appears and the entry's ExpGo countdown marker is gone; by
                // then the server has put the player back on gun 1.
                s.Until(() => s.Find("BC2D/PopupNotify/EquipmentExpNotify") != null && s.Find(SilverGun + "ExpGo") == null);
                Assert.Equal(Key("ID_GUI_EQUIMENT_NOTIFY_DESC_NOTBUY"), Text(s, "BC2D/PopupNotify/EquipmentExpNotify/DescText2"));
                Assert.Equal(1, s.Server.State.Accounts["player1"].Player.ActiveGun);
                s.Click("BC2D/PopupNotify/EquipmentExpNotify/CloseButton");
                // Closing the notice lets the seat redraw with the default gun_1.
                s.Until(() => s.Find(Desk + "gun_1") != null);
                Assert.Null(s.Find("BC2D/PopupNotify/EquipmentExpNotify"));
                s.Click(Guns + "Scroller/PrefabGun_0/Gun_1");
                // The expired gun stays listed, but its button can no longer be pressed.
                Assert.False(s.Find(SilverGun + "Gun_2").GetComponent<UnityEngine.UI.Button>().interactable);
            }
        }

        [Fact]
        public void AShotWithARaisedBetAndTooLittleGoldTakesTheGunsLowestBetInstead()
        {
            using (var s = Enter("player1"))
            {
                // Raises the bet two steps; after the cut below only 50,000 - 49,970 = 30 gold
                // remains.
                s.Click(View + "BulletPlus");
                s.Click(View + "BulletPlus");
                s.Server.State.ChangeResources("player1", -49970, 0);
                s.Until(() => Text(s, View + "Desk0/GoldText") == "30");
                ShootUp(s);
                // After the shot the gun's displayed bet is back at 10.
                s.Until(() => Text(s, Desk + "gun_1/root/body/Number/Text") == "10");
                s.Wait(0.5f);
                // Half a second later the server still holds 30 gold, and the client logged no
                // errors.
                Assert.Equal(30, s.Server.State.Accounts["player1"].Player.Gold);
                Assert.Empty(UnityStandIn.Player.Errors);
            }
        }

        [Fact]
        public void BuyingAnExpiredGunAgainWithoutEnoughGemsSaysSo()
        {
            using (var s = Enter("player2"))
            {
                // 800 - 750 leaves 50 gems; a rental of length 1 expires almost at once and brings
                // up the expiry notice with its buy button.
                s.Server.State.ChangeResources("player2", 0, -750);
                s.Server.State.Lobby.Rent("player2", 1, 2, 1);
                s.Until(() => s.Find("BC2D/PopupNotify/EquipmentExpNotify") != null);
                s.Click("BC2D/PopupNotify/EquipmentExpNotify/BuyGroupGo/BuyButton");
                UntilMessage(s, Key("ID_MESSAGE_BUY_ITEM_NOT_ENOUGH_Diamond"));
                // The message must be translated text, not a raw key still starting with ID_.
                Assert.DoesNotContain("ID_", Text(s, "BC2D/System/MessageBox/MessageText"));
            }
        }
    }
}
