/*
 * Covers the weapon demo, the fish wiki and fish rate popups in battle, and the fish tester under
 * the local config. Lobby tests start with InLobby and battle tests with Enter, while the tester
 * builds its own Session and logs in by hand. Each test clicks or presses keys by scene path and
 * waits with Until before asserting on the scene, the battle controller or the server's account
 * state.
 */
using System.Linq;
using BCPlayer;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.BattleTests;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class DemoAndFishWikiTests
    {
        const string Demo = "BC2D/BattleCanvasGo/Battle/BattleDemo/";
        const string Wiki = "BC2D/PopupNotify/FishWikiView/";

        [Fact]
        public void TheWeaponButtonsDemoFiresTheGunsAndTheGunSkillWithNoServerThenGoesBackToTheLobby()
        {
            using (var s = InLobby("player1"))
            {
                s.Click(Lobby + "Buttons/Weapon/Feature");
                s.Until(() => s.Find(Demo + "Desk/Gun/gun_1") != null);
                // A zero-second hold at 640,500 fires a shot, and its bullet bul_1 is the first
                // child of BulletContent.
                s.Hold(640, 500, 0f);
                Assert.Equal("bul_1", s.Find(Demo + "BulletContent").transform.GetChild(0).name);
                s.Click(Demo + "Skill_Gun");
                s.Until(() => s.Find(Demo + "EffectContent/Skill_1") != null);
                // After the gun skill fires, the skill button's controller must report IsCounting.
                Assert.True(s.Find(Demo + "Skill_Gun").GetComponent<BCItemSkillController>().IsCounting);
                s.Click(Demo + "Next");
                s.Until(() => s.Find(Demo + "Desk/Gun/gun_2") != null);
                s.Click(Demo + "Back");
                s.Until(() => s.Find(Lobby + "Buttons") != null);
                // Back removes the whole battle canvas. Gold stays at 50,000, so the demo's shots
                // cost nothing on the server.
                Assert.Null(s.Find("BC2D/BattleCanvasGo"));
                Assert.Equal(50000, s.Server.State.Accounts["player1"].Player.Gold);
            }
        }

        [Fact]
        public void InBattleTheFishWikiPagesThroughTheFishBothWaysAndTheFishRatesShow()
        {
            using (var s = Enter("player1"))
            {
                // Only fish flagged ShowInWiki count toward the order/count shown on each page.
                var shown = BCCache.Api.DataConfig.FishWiki.Values.Where(f => f.ShowInWiki).ToList();
                s.Click(View + "FishWiki");
                s.Until(() => Text(s, Wiki + "txtOrder") == "1/" + shown.Count);
                Assert.Equal(Key("ID_GUI_FISH_NAME_1"), Text(s, Wiki + "txtName"));
                // Each model is named by its order under fishContainer and sits on the FishLobby
                // layer.
                Assert.Equal(LayerMask.NameToLayer("FishLobby"), s.Find(Wiki + "fishContainer/1").layer);
                s.Click(Wiki + "btnNext");
                s.Until(() => Text(s, Wiki + "txtOrder") == "2/" + shown.Count && s.Find(Wiki + "fishContainer/2") != null);
                Assert.Equal(Key("ID_GUI_FISH_WIKI_MULTIPLE", "5", "5"), Text(s, Wiki + "txtGold"));
                s.Click(Wiki + "btnPrevious");
                s.Until(() => s.Find(Wiki + "fishContainer/1") != null);
                // Previous from page 1 wraps to the highest Order among the shown fish.
                s.Click(Wiki + "btnPrevious");
                s.Until(() => Text(s, Wiki + "txtOrder") == shown.Max(f => f.Order) + "/" + shown.Count);
                s.Click(Wiki + "CloseButton");
                Assert.Null(s.Find(Wiki));
                s.Click(View + "FishRate");
                Assert.Equal("he_so_ca", s.Find("BC2D/Popup/FishRateView/FishRateImage").GetComponent<Image>().sprite.name);
                s.Click("BC2D/Popup/FishRateView/CloseButton");
                s.Click(View + "FishWikiNew");
                s.Click("BC2D/PopupNotify/FishWikiView_new/CloseButton");
                // Each popup closes through its own CloseButton and leaves nothing behind.
                Assert.Null(s.Find("BC2D/Popup/FishRateView"));
                Assert.Null(s.Find("BC2D/PopupNotify/FishWikiView_new"));
            }
        }

        [Fact]
        public void WithTheLocalConfigF2InTheLobbyOpensFishTestingWhereAChosenFishSwimsIn()
        {
            using (var s = new Session(Play.Folder(), resourceConfig: EnumResourceConfigType.Local))
            {
                const string Test = "BC2D/BattleCanvasGo/Battle/BattleTest/";
                s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
                LogIn(s, "player1");
                // F2 opens the test view from the lobby. Choosing Fish 2 on FishPath 2 and
                // spawning must put that kind of fish in the manager on a normal path.
                s.Key("F2");
                s.Type(Test + "FishDropDown", "Fish 2");
                s.Type(Test + "FishPathDropDown", "FishPath 2");
                s.Click(Test + "Spawn");
                BCFish fish = null;
                // The assignment inside the lambda keeps the first fish once one exists.
                s.Until(() => (fish = BCBattleController.Api.FishManager.Values.FirstOrDefault()) != null);
                Assert.Equal(2, fish.FishKind);
                Assert.Equal(PATH_KIND.NORMAL, fish.GetPathFish().PathKind);
                float x = fish.transform.position.x;
                // Half a second of play must move it along x, with no errors logged.
                s.Wait(0.5f);
                Assert.NotEqual(x, fish.transform.position.x);
                Assert.Empty(UnityStandIn.Player.Errors);
                s.Click(Test + "Back");
                Assert.NotNull(s.Find(Lobby + "Buttons"));
            }
        }
    }
}
