/*
 * Battle tests in which the test server spawns fish, bosses and quests on the player's table, and
 * each payout is checked against the server's gold. Sessions come from Enter or InLobby with the
 * settings from Fish. Spawn waits until the client shows the fish it asked for, and Kill shoots
 * that fish until it stops swimming. GoldIsTheServers waits for the client's gold to match the
 * server's before totals are compared. The gold sums assume each shot costs 10 and each fish pays
 * its multiple times 10.
 */
using System.Collections.Generic;
using System.Linq;
using BCPlayer;
using GameServer;
using Studio.BC;
using Xunit;
using static Game.Tests.BattleTests;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class BattleIITests
    {
        /// <summary>One fish only: the server verbs bring the others.</summary>
        static ServerSettings Fish()
        {
            return new ServerSettings { FishSpawnSeconds = 100, ParadeEvery = 0, BossEverySeconds = 0 };
        }

        /// <summary>Shoots the fish until it dies; the shots it took.</summary>
        static int Kill(Session s, BCFish fish)
        {
            // Each pass shoots once and counts the shot while the client still shows the fish
            // swimming. The count is what the tests charge, at 10 gold a shot.
            int shots = 0;
            for (; fish.CurrentState == FISH_STATE.SWIM; shots++) ShootAt(s, fish);
            return shots;
        }

        /// <summary>A fish of that kind the server sends to my table, once it swims on the screen.</summary>
        static BCFish Spawn(Session s, int kind, bool game = false, string user = "player1")
        {
            // The server must accept the spawn. The lambda stores what OnScreen finds, so the fish
            // can be returned once Until is satisfied.
            Assert.True(s.Server.Battle.SpawnFish(user, kind, 0, game));
            BCFish fish = null;
            s.Until(() => (fish = OnScreen(kind)) != null);
            return fish;
        }

        static void GoldIsTheServers(Session s, string user = "player1")
        {
            // Later asserts compare settled values because this waits for the client's gold to
            // catch up with the server account's.
            s.Until(() => Gold(s) == s.Server.State.Accounts[user].Player.Gold);
        }

        [Fact]
        public void ABlackHoleFishTakesTheFishNearItAndPaysMeWhatTheServerPaidForEach()
        {
            using (var s = Enter("player1", Fish()))
            {
                var player = s.Server.State.Accounts["player1"].Player;
                var table = s.Server.Battle.Seat("player1").Table;
                // A kind 1 fish is placed beside the black hole, which is kind 4, so the hole has
                // something to take.
                Spawn(s, 1);
                var hole = Spawn(s, 4);
                // The server's fish are listed before the kill, so the hole itself is among those
                // later found taken, and its own pay counts in the sum.
                var fish = table.Fish.Values.ToList();
                long gold = player.Gold;
                int shots = Kill(s, hole);
                // 2.5 seconds pass before the server table is read again, so what the hole took is
                // gone from it by then.
                s.Wait(2.5f);
                var taken = fish.Where(f => !table.Fish.ContainsKey(f.Id)).ToList();
                Assert.Contains(taken, f => f.Kind < 3);
                Assert.DoesNotContain(BCBattleController.Api.FishManager.Values, f => f.CurrentState == FISH_STATE.SWIM && taken.Any(t => t.Id == f.FishId));
                GoldIsTheServers(s);
                // For example, with 3 shots and multiples of 20 and 2 among the taken fish, gold
                // ends at gold - 30 + 220.
                Assert.Equal(gold - shots * 10 + taken.Sum(f => f.Multiple * 10L), player.Gold);
            }
        }

        [Fact]
        public void AOneTwoThreeGameWonIsTakenAndOneLostLosesTheFishsGold()
        {
            const string game = "BC2D/Popup/OneTwoThreeView/";
            var hands = new[] { "ScissorsButton", "HammerButton", "BagButton" };
            using (var s = Enter("player1", Fish()))
            {
                var player = s.Server.State.Accounts["player1"].Player;
                // One round is won and one is lost. Each round starts by killing a kind 1 fish
                // spawned with the game flag.
                foreach (bool win in new[] { true, false })
                {
                    Kill(s, Spawn(s, 1, true));
                    s.Until(() => s.Find(game + "QuitButton") != null);
                    // Gold and prize are read once the game popup is up, so the final check
                    // measures only what happens from here on.
                    long gold = player.Gold;
                    var played = s.Server.Battle.Seat("player1").Game;
                    long prize = played.Prize;
                    // hands[Hand % 3] is played for a win and the next hand round for a loss. With
                    // Hand 4, a win clicks HammerButton and a loss clicks BagButton.
                    s.Click(game + hands[win ? played.Hand % 3 : (played.Hand + 1) % 3]);
                    if (win)
                    {
                        // A win waits up to 8 seconds for Quit to become usable, checks that the
                        // server's game holds the whole prize, then quits. A loss is left to close
                        // the popup without a click.
                        s.Until(() => s.Find(game + "QuitButton").GetComponent<UnityEngine.UI.Button>().interactable, 8);
                        Assert.Equal(prize, played.Gold);
                        s.Click(game + "QuitButton");
                    }
                    s.Until(() => s.Find(game) == null, 8);
                    Assert.Equal(gold + (win ? prize : 0), player.Gold);
                    GoldIsTheServers(s);
                }
            }
        }

        [Fact]
        public void ABossAndTheJackpotBossPayTheirCatcher()
        {
            using (var s = Enter("player1", Fish()))
            {
                var player = s.Server.State.Accounts["player1"].Player;
                // The jackpot is raised to 500 before the bosses come. Kind 105 must show that
                // price before it is hunted, and it pays the jackpot on top.
                s.Server.Battle.RaiseJackpot(500);
                foreach (int kind in new[] { 101, 105 })
                {
                    Assert.True(s.Server.Battle.SpawnBoss("player1", kind));
                    s.Until(() => s.Find(View + "EffectContent/BossAppearFX2") != null && (kind == 101 || Text(s, View + "Jackpot/Price") == "500"));
                    BCFish boss = null;
                    s.Until(() => (boss = OnScreen(kind)) != null);
                    // Expected pay is the kind's MultipleMin times 10, plus the 500 jackpot for
                    // 105. For example, MultipleMin 300 gives 3,000 for 101 and 3,500 for 105.
                    long reward = BCCache.Api.DataConfig.FishWiki[kind].MultipleMin * 10L + (kind == 105 ? 500 : 0);
                    long gold = player.Gold;
                    int shots = Kill(s, boss);
                    GoldIsTheServers(s);
                    Assert.Equal(gold - shots * 10 + reward, player.Gold);
                }
                // Once the jackpot boss has paid, the jackpot panel is gone from the view.
                Assert.Null(s.Find(View + "Jackpot"));
            }
        }

        [Fact]
        public void TheGunSkillAndTheIceCardEachCostOneAndTheIceStopsTheFishMyBulletsHit()
        {
            const string bar = View + "SkillGroupsView/", ice = bar + "Skill_Container/ExtraSkillController/Skill_102/";
            using (var s = InLobby("player2", Fish()))
            {
                var account = s.Server.State.Accounts["player2"];
                // Two gun skills are written into the lobby data before entering the battle, so
                // the skill bar starts at x2.
                s.Server.State.Lobby.Lobby(account).Skills[1] = 2;
                s.Click("BC2D/Main/Central/Buttons/BanCa/Feature");
                s.Until(() => Text(s, bar + "Skill_Gun/SkillQuantityText") == "x2");
                var fish = Spawn(s, 2, false, "player2");
                s.Click(bar + "Skill_Gun");
                // The fish's world position is turned into a screen point and held there with zero
                // duration, which aims the chosen gun skill at it.
                var at = UnityEngine.Camera.main.WorldToScreenPoint(fish.transform.position);
                s.Hold(at.x, at.y, 0f);
                s.Until(() => Text(s, bar + "Skill_Gun/floatingtextadd") == "-1");
                s.Until(() => fish.CurrentState == FISH_STATE.DIE);
                Assert.Equal("x1", Text(s, bar + "Skill_Gun/SkillQuantityText"));
                // The skill costs one on both sides: the client shows x1 and the server's count
                // drops from 2 to 1.
                Assert.Equal(1, s.Server.State.Lobby.Lobby(account).Skills[1]);
                fish = Spawn(s, 2, false, "player2");
                // The ice card sits in the container of extra skills, which is opened first.
                s.Click(bar + "Skill_Container");
                s.Click(ice);
                // After use the client shows x2, matching the server's Consumables[102].
                s.Until(() => Text(s, ice + "SkillQuantityText") == "x2");
                Assert.Equal(2, account.Player.Consumables[102]);
                ShootAt(s, fish);
                // The fish hit by a bullet is expected to stop: the test waits for its speed to
                // reach 0.
                s.Until(() => fish.Speed == 0f);
                GoldIsTheServers(s, "player2");
            }
        }

        [Fact]
        public void CatchingTheRoomQuestsFishPaysItsRewardAndTheNextQuestComes()
        {
            var settings = Fish();
            settings.RoomQuestFish = 1;
            using (var s = Enter("player1", settings))
            {
                var player = s.Server.State.Accounts["player1"].Player;
                var table = s.Server.Battle.Seat("player1").Table;
                BattleQuest quest = null;
                // The quest's target is only known once the server sets it. Its progress text is
                // the localized fish name followed by 0/1.
                s.Until(() => (quest = table.RoomQuest) != null && Text(s, View + "RoomQuest/ProgressText") == Key("ID_GUI_FISH_NAME_" + quest.Target) + " 0/1");
                long gold = player.Gold;
                int shots = Kill(s, Spawn(s, quest.Target));
                s.Until(() => Text(s, View + "RoomQuest/RewardText") == "+1,000");
                // The next quest's text is back to 0/1 and names its own target.
                Assert.Equal(Key("ID_GUI_FISH_NAME_" + table.RoomQuest.Target) + " 0/1", Text(s, View + "RoomQuest/ProgressText"));
                GoldIsTheServers(s);
                // Expected gold is the starting gold minus 10 per shot, plus the target's
                // MultipleMin times 10, plus the quest reward of 1,000.
                Assert.Equal(gold - shots * 10 + BCCache.Api.DataConfig.FishWiki[quest.Target].MultipleMin * 10 + 1000, player.Gold);
            }
        }

        [Fact]
        public void ALuckyMatchQuestDoneIsSpunForOneOfItsCardsAndTheNextQuestComes()
        {
            const string board = "BC2D/Popup/UserQuestView/";
            var settings = Fish();
            settings.UserQuestFish = 1;
            using (var s = Enter("player1", settings))
            {
                var seat = s.Server.Battle.Seat("player1");
                var bronze = seat.Quests[1];
                // Every item but BaseID 2 is removed from drop suite 3 in the server's catalogue,
                // so the card the spin gives is expected to be BaseID 2. ToList copies the items
                // first because the loop removes them from the array it reads.
                var suite = s.Server.State.Catalogue.Read("suite_drop_rate")["items"].First(x => (int)x["SuiteDropRateId"] == 3)["ListItem"];
                foreach (var other in suite.Where(x => (int)x["BaseID"] != 2).ToList()) other.Remove();
                Kill(s, Spawn(s, bronze.Target));
                s.Until(() => s.Find(View + "Desk0/Notify") != null);
                s.Click(View + "UserQuest");
                Assert.Equal("1/1", Text(s, board + "ProgressText"));
                s.Click(board + "OpenButton");
                s.Wait(2.1f);
                s.Click(board + "BoardObject/1");
                s.Until(() => s.Find(board + "ID_GUI_CONFIRM") != null);
                // The server has already replaced the finished quest by the time the confirm
                // button shows.
                Assert.NotSame(bronze, seat.Quests[1]);
                s.Wait(1.1f);
                Assert.Equal(2, s.Find(board + "BoardObject/1/Card").GetComponent<BCItemView>().Data.BaseID);
                s.Click(board + "ID_GUI_CONFIRM");
                Assert.Equal("0/1", Text(s, board + "ProgressText"));
                // After confirming, the client's quest under key 1 is the server's new one, at
                // 0/1.
                Assert.Equal(seat.Quests[1].Id, BCBattleController.Api.BattleView.UserQuest.DictQuest[1].QuestID);
                // A BATTLE_USER_QUEST push for group_id 4, followed by half a second of frames,
                // must leave no KeyNotFoundException among the exceptions Player.Errors collects.
                seat.Session.Push("BATTLE_USER_QUEST", new Dictionary<string, object> { { "ID", 99 }, { "group_id", 4 }, { "current_quantity", 1 } });
                s.Wait(0.5f);
                Assert.DoesNotContain(UnityStandIn.Player.Errors, e => e is KeyNotFoundException);
            }
        }
    }
}
