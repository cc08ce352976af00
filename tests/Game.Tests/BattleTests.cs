/*
 * Shared steps and core tests for the fishing battle screen, run through a client session against
 * a test server. Enter takes a user from the lobby into a room, Gold reads a seat's gold label,
 * OnScreen picks a swimming fish near the centre, and ShootAt and ShootUp fire single taps. Other
 * test classes import these with using static, and every battle element is found under View. The
 * client's labels and the server's account state can lag each other, so most checks poll with
 * Until.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BCPlayer;
using GameServer;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Root of the battle view; Desk0 under it is my seat and Desk1 another player's.
        /// </summary>
        public const string View = "BC2D/BattleCanvasGo/Battle/Battle/";
        const string MyDesk = View + "Desk0/";

        /// <summary>Logs the user in and enters a fishing room from the lobby, as a user does.</summary>
        public static Session Enter(string user, ServerSettings settings = null)
        {
            var s = InLobby(user, settings);
            s.Click("BC2D/Main/Central/Buttons/BanCa/Feature");
            // Entering is complete only once my seat's gold label exists.
            s.Until(() => s.Find(MyDesk + "GoldText") != null);
            return s;
        }

        internal static long Gold(Session s, string desk = MyDesk)
        {
            // Labels group thousands with commas, so "49,990" parses as 49990.
            return long.Parse(Text(s, desk + "GoldText").Replace(",", ""));
        }

        /// <summary>A swimming fish of that kind in the middle of the screen, or null.</summary>
        internal static BCFish OnScreen(int kind)
        {
            // Only fish with an x within 450 of the centre count; the result is null until a
            // swimming fish of that kind is there.
            return BCBattleController.Api.FishManager.Values.FirstOrDefault(f => f.FishKind == kind && f.CurrentState == FISH_STATE.SWIM && Mathf.Abs(f.transform.position.x) < 450);
        }

        /// <summary>One tap where the fish will be when the bullet gets there; returns my gold once the shot is paid, and waits for the bullet to end.</summary>
        internal static long ShootAt(Session s, BCFish fish)
        {
            // Samples the fish's position one frame apart to get its motion per frame.
            Vector3 from = fish.transform.position;
            s.Frames(1);
            Vector3 at = fish.transform.position;
            Vector3 gun = BCBattleController.Api.BattleView.GetBulletPosition(0);
            // The per-frame move divided by FrameTime is velocity per second, and the distance
            // from the gun over M_BulletSpeed is the flight time; the aim moves ahead by their
            // product. For example, 2 units per frame at 0.02 s per frame is 100 units per second,
            // so a 0.5 s flight aims 50 units ahead.
            at += (at - from) / Session.FrameTime * ((at - gun).magnitude / BCConfig.Api.M_BulletSpeed);
            Vector3 screen = Camera.main.WorldToScreenPoint(at);
            // A hold of zero duration is a single tap at that screen point.
            s.Hold(screen.x, screen.y, 0f);
            s.Wait(0.1f);
            // Read after a short wait so the label includes the shot's cost; callers add the
            // payout to this value.
            long gold = Gold(s);
            // Waits up to 3 seconds for every bullet to leave, so the next shot starts with none
            // in flight.
            s.Until(() => s.Find(View + "BulletContent").transform.childCount == 0, 3);
            s.Wait(0.1f);
            return gold;
        }

        [Fact]
        public void ShootingCatchesAFishAndMyGoldRisesByWhatTheServerPaid()
        {
            using (var s = Enter("player1", new ServerSettings { FishSpawnSeconds = 1, ParadeEvery = 0 }))
            {
                BCFish fish = null;
                s.Until(() => (fish = OnScreen(2)) != null);
                long before = 0;
                while (fish.CurrentState == FISH_STATE.SWIM) before = ShootAt(s, fish);
                // At the default bet of 10 the payout is the fish's MultipleMin times 10; for
                // example, a MultipleMin of 3 pays 30.
                long paid = BCCache.Api.DataConfig.FishWiki[2].MultipleMin * 10L;
                Assert.Equal(before + paid, Gold(s));
                // A floating "+payout" text must also appear among the effects.
                Assert.Contains(s.Find(View + "EffectContent").GetComponentsInChildren<Text>(), t => t.text == "+" + paid);
                Assert.Equal(s.Server.State.Accounts["player1"].Player.Gold, Gold(s));
            }
        }

        [Fact]
        public void TheBulletValueStepsThroughTheGunsValuesAndTheNextShotCostsIt()
        {
            using (var s = Enter("player1"))
            {
                // Bullet value label on the default gun, which starts at 10.
                const string value = MyDesk + "Gun/gun_1/root/body/Number/Text";
                s.Click(View + "BulletPlus");
                Assert.Equal("20", Text(s, value));
                s.Click(View + "BulletPlus");
                s.Click(View + "BulletPlus");
                Assert.Equal("50", Text(s, value));
                s.Click(View + "BulletMinus");
                // One step down from 50 lands on 20.
                Assert.Equal("20", Text(s, value));
                ShootUp(s);
                // 50,000 starting gold less the 20 bet, checked on the server too.
                s.Until(() => Gold(s) == 50000 - 20);
                Assert.Equal(50000 - 20, s.Server.State.Accounts["player1"].Player.Gold);
            }
        }

        [Fact]
        public void LockingOntoAFishFiresAtItOnItsOwnUntilItIsCaught()
        {
            using (var s = Enter("player1", new ServerSettings { FishSpawnSeconds = 1, ParadeEvery = 0 }))
            {
                // Lock mode is on before the tap, so the tap sets the fish as LockFishId.
                s.Click(View + "Lock");
                Assert.NotNull(s.Find(View + "LockMode"));
                BCFish fish = null;
                s.Until(() => (fish = OnScreen(2)) != null);
                Vector3 screen = Camera.main.WorldToScreenPoint(fish.transform.position);
                s.Hold(screen.x, screen.y, 0f);
                Assert.Equal(fish.FishId, BCBattleController.Api.LockFishId);
                Assert.NotNull(s.Find(View + "LockLine"));
                // No further taps are made: the fish must die within 8 seconds from the gun firing
                // on its own.
                s.Until(() => fish.CurrentState == FISH_STATE.DIE, 8);
                // Once the fish is caught the lock is back to 0 and the line is gone, while auto
                // fire stays on.
                Assert.Equal(0, BCBattleController.Api.LockFishId);
                Assert.True(BCBattleController.Api.IsAutoFire);
                Assert.Null(s.Find(View + "LockLine"));
            }
        }

        /// <summary>One shot straight up from my gun, once the gun may fire again.</summary>
        public static void ShootUp(Session s)
        {
            // Waits out the bullet delay so the previous shot does not hold this one back; (320,
            // 700) is above my gun.
            s.Wait(BCConfig.Api.M_BulletDelay);
            s.Hold(320, 700, 0f);
        }

        static void ShowsMessage(Session s, string key)
        {
            // Looks for the message in the lobby: the lobby's Central panel and a System text
            // equal to the translated key must both be there.
            s.Until(() => s.Find("BC2D/Main/Central") != null && s.Find("BC2D/System").GetComponentsInChildren<Text>().Any(t => t.text == LanguageManager.api.GetKey(key)));
        }

        [Fact]
        public void QuittingFreesMySeatAndTheLobbyShowsMyGoldAfterTheShots()
        {
            using (var s = Enter("player1"))
            {
                ShootUp(s);
                // One shot at the default bet gives 50,000 - 10 = 49,990, which the lobby must
                // show after quitting.
                s.Until(() => Gold(s) == 50000 - 10);
                s.Click(View + "Quit");
                s.Until(() => Text(s, "BC2D/Main/Central/Charge/Gold/Value") == "49,990");
                Assert.Null(s.Find("BC2D/BattleCanvasGo"));
                // Quitting also tears down the battle controller, so its Api is null.
                Assert.Null(BCBattleController.Api);
            }
        }

        [Fact]
        public void IdlingPastTheServiceConfigsAfkTimeSendsMeToTheLobbyWithItsMessage()
        {
            // With an AFK time of 1 second the idle player is sent back to the lobby.
            using (var s = Enter("player1", new ServerSettings { AfkKickSeconds = 1 }))
            {
                ShowsMessage(s, "ID_GUI_SYSTEM_IDLE_TIMEOUT");
                Assert.Null(s.Find("BC2D/BattleCanvasGo"));
            }
        }

        [Fact]
        public void ADroppedBattleConnectionShowsItsMessageInTheLobbyAndAKickLogsOut()
        {
            using (var s = Enter("player1"))
            {
                // Drops player1's BCBattle connection on the server side.
                s.Server.Socket.Drop("player1", "BCBattle");
                ShowsMessage(s, "ID_GUI_CONNECTION_UNKNOWN");
                Assert.Null(s.Find("BC2D/BattleCanvasGo"));
                // After a short pause the room is entered again, so that a kick can hit a live
                // seat.
                s.Wait(1.1f);
                s.Click("BC2D/Main/Central/Buttons/BanCa/Feature");
                s.Until(() => s.Find(MyDesk + "GoldText") != null);
                // The kick's reason "bye" becomes the confirm box text, and confirming logs out to
                // the login screen.
                Assert.True(s.Server.Battle.Kick("player1", "bye"));
                s.Until(() => s.Find("BC2D/System/ConfirmBox") != null);
                Assert.Equal("bye", Text(s, "BC2D/System/ConfirmBox/MessageText"));
                s.Click("BC2D/System/ConfirmBox/ConfirmButton");
                s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
            }
        }

        [Fact]
        public void OutOfGoldAShotShowsTheNotEnoughMoneyBoxAndConfirmingLeavesForTheTopUp()
        {
            using (var s = Enter("player1"))
            {
                // 50,000 - 49,995 leaves 5 gold, below the default bet of 10.
                s.Server.State.ChangeResources("player1", -49995, 0);
                s.Until(() => Gold(s) == 5);
                ShootUp(s);
                s.Until(() => s.Find("BC2D/System/ConfirmBox") != null);
                Assert.Equal(LanguageManager.api.GetKey("ID_GUI_BATTLE_NOT_ENOUGH_MONEY"), Text(s, "BC2D/System/ConfirmBox/MessageText"));
                // The refused shot costs nothing on the server.
                Assert.Equal(5, s.Server.State.Accounts["player1"].Player.Gold);
                s.Click("BC2D/System/ConfirmBox/ConfirmButton");
                s.Until(() => s.Find("BC2D/Main/Central") != null);
                Assert.Null(s.Find("BC2D/BattleCanvasGo"));
            }
        }

        [Fact]
        public void ASecondPlayerAtMyTableShowsTheirSeatShotsAndCatchesThenLeaves()
        {
            using (var s = Enter("player1", new ServerSettings { FishSpawnSeconds = 1, ParadeEvery = 0 }))
            {
                const string theirDesk = View + "Desk1/";
                // The second player holds the screen for 15 and then quits; player1 only watches.
                using (var second = BattleSocialTests.SecondPlayer(s, "hold 640 360 15\nclick " + View + "Quit\nwait 1\n"))
                {
                    // 40 seconds covers the second process starting and logging in.
                    s.Until(() => Text(s, theirDesk + "NickText") == "Sailor", 40);
                    Assert.Equal("250,000", Text(s, theirDesk + "GoldText"));
                    // player2 has 800 gems, so adding 5 must show at their seat as 805.
                    s.Server.State.ChangeResources("player2", 0, 5);
                    s.Until(() => Text(s, theirDesk + "GemText") == "805");
                    // Their gold falls below 250,000 once their shots are paid.
                    s.Until(() => Gold(s, theirDesk) < 250000, 20);
                    long last = Gold(s, theirDesk);
                    // Each poll compares the label with the previous poll and then stores it, so
                    // the wait ends on the first rise, a catch paid to their seat.
                    s.Until(() => { long now = Gold(s, theirDesk), before = last; last = now; return now > before; }, 20);
                    s.Until(() => s.Find(theirDesk) == null, 30);
                    Assert.Equal(50000, Gold(s));
                    Assert.True(second.WaitForExit(10000));
                }
            }
        }

        [Fact]
        public void EnteringARoomShowsMySeatAndFishSwimInThenAParadeAfterTheTableIsClearedOfAllButABossThatIsStillCaught()
        {
            // A ParadeEvery of 3 lets a parade arrive during the test.
            using (var s = Enter("player1", new ServerSettings { FishSpawnSeconds = 1, ParadeEvery = 3 }))
            {
                Assert.Equal("Captain", Text(s, MyDesk + "NickText"));
                Assert.Equal("50,000", Text(s, MyDesk + "GoldText"));
                Assert.Equal("10", Text(s, MyDesk + "Gun/gun_1/root/body/Number/Text"));
                s.Until(() => BCBattleController.Api.FishManager.Count > 0);
                var fish = BCBattleController.Api.FishManager.Values.First();
                float x = fish.transform.position.x;
                s.Wait(0.5f);
                // The fish's x changes over half a second, so it is swimming.
                Assert.NotEqual(x, fish.transform.position.x);
                // Spawns boss kind 101 at player1's table.
                Assert.True(s.Server.Battle.SpawnBoss("player1", 101));
                BCFish boss = null;
                s.Until(() => (boss = OnScreen(101)) != null);
                // Parade fish with ids above the boss's were spawned after it; the wait ends when
                // three of them are present.
                s.Until(() => BCBattleController.Api.FishManager.Values.Count(f => f.GetPathFish().PathKind == PATH_KIND.PARADE_FISH && f.FishId > boss.FishId) == 3);
                // At most 30 aimed shots, after which the boss must be dead.
                for (int shots = 0; shots < 30 && boss.CurrentState == FISH_STATE.SWIM; shots++) ShootAt(s, boss);
                Assert.Equal(FISH_STATE.DIE, boss.CurrentState);
            }
        }
    }
}
