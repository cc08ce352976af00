/*
 * Lobby tests for the friend chat, for receiving achievement rewards and choosing a title, and for
 * the store and fanpage buttons. Each test runs against a session whose server state it can read
 * and edit. Paths into the scene are built from Popup, Lobby and Profile. The steps use Open,
 * Text, Key and UntilMessage, all imported statically from LobbyPopupsTests and LobbySteps.
 */
using System.Linq;
using GameServer;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.LobbyPopupsTests;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class AchievementAndChatTests
    {
        [Fact]
        public void AFriendsChatTabShowsTheSentLinesAndAMessageToAnUnfriendedPlayerIsRefused()
        {
            using (var s = InLobby())
            {
                const string Chat = Popup + "FriendView/Chat/";
                const string Friend = Popup + "FriendView/List/Friend_Sailor/";
                var state = s.Server.State;
                // Each account gets the other's PlayerId in its lobby friend list, under the
                // state's Sync lock, so the friendship holds both ways before the friend popup is
                // opened.
                lock (state.Sync)
                {
                    state.Lobby.Lobby(state.Accounts["player1"]).Friends.Add(state.Accounts["player2"].Player.PlayerId);
                    state.Lobby.Lobby(state.Accounts["player2"]).Friends.Add(state.Accounts["player1"].Player.PlayerId);
                }
                Open(s, "Friend", Friend + "ChatButton");
                s.Click(Friend + "ChatButton");
                Assert.Equal("Sailor", Text(s, Chat + "Tabs/Chat_Sailor/txtName"));
                s.Type(Chat + "inputMessage", "hello");
                s.Click(Chat + "SendButton");
                // The sent line shows in the chat, prefixed with the sender's name.
                Assert.Equal("Captain: hello", Text(s, Chat + "txtMessages"));

                // Unfriending removes the Friend_Sailor row, but its chat tab stays open, so a
                // second send can still be made and is refused with the text for
                // ID_GUI_FRIEND_NOT_ALLOWED.
                s.Click(Friend + "UnFriend/btn");
                s.Until(() => s.Find(Friend) == null);
                s.Type(Chat + "inputMessage", "still there?");
                s.Click(Chat + "SendButton");
                UntilMessage(s, Key("ID_GUI_FRIEND_NOT_ALLOWED"));
                // Closing the only tab opened removes the whole Chat panel, which Find then
                // reports as null.
                s.Click(Chat + "Tabs/Chat_Sailor/CloseButton");
                Assert.Null(s.Find(Chat));
            }
        }

        [Fact]
        public void AReachedAchievementsRewardIsReceivedAndItBecomesTheTitleWhileAnUnreachedOneIsRefused()
        {
            // The first checks confirm that player2 starts with Achievement_1 reached at 10/10 and
            // Achievement_2 at 0/1.
            using (var s = InLobby("player2"))
            {
                const string List = Popup + "UserInfoFullView/Quest/Achievements/List/";
                Open(s, "Quest", List + "Achievement_2");
                Assert.Equal("0/1", Text(s, List + "Achievement_2/Progress"));
                // An unreached achievement keeps its ReceiveButton non-interactable.
                Assert.False(s.Find(List + "Achievement_2/ReceiveButton").GetComponent<Button>().interactable);
                Assert.Equal("10/10", Text(s, List + "Achievement_1/Progress"));
                s.Click(List + "Achievement_1/ReceiveButton");
                // The reward reaches the lobby's gold counter, which groups thousands with commas,
                // and the button then goes non-interactable once the reward is received.
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == "251,000");
                s.Until(() => !s.Find(List + "Achievement_1/ReceiveButton").GetComponent<Button>().interactable);
                // The title choice is checked first on the client model, then on the profile tab,
                // whose AchievementTitle image must show sprite achievement_1.
                s.Click(List + "Achievement_1/TitleButton");
                s.Until(() => BCModel.Api.Player.InfoBase.AchievementTitleID == 1);
                s.Click(Popup + "UserInfoFullView/UserInfoTab");
                Assert.Equal("achievement_1", s.Find(Profile + "AchievementTitle").GetComponent<Image>().sprite.name);
            }
        }

        [Fact]
        public void TheEgtStoreAndTheFanpageOpenTheServersPages()
        {
            // The session starts with WebPages set in the server settings. OpenedUrls is cleared
            // first so that only the URLs from the three clicks below are read.
            using (var s = InLobby("player1", new ServerSettings { WebPages = true }))
            {
                Application.OpenedUrls.Clear();
                s.Click(Lobby + "Buttons/EGT/Feature");
                s.Click(Lobby + "Buttons/Charge/Feature");
                s.Click(Lobby + "Buttons/FacebookFanpage/Feature");
                // The first two URLs are the store's, split at ?param= into the page address and
                // an encrypted parameter. Once decrypted, the EGT button's parameter ends in _
                // plus the EGT open type's number, and the Charge button's ends in that of GEM.
                var store = Application.OpenedUrls.Take(2).Select(url => url.Split("?param=")).ToList();
                Assert.All(store, url => Assert.Equal(s.Server.BaseUrl + "/egt", url[0]));
                Assert.EndsWith("_" + (int)EGTOpenType.EGT, Utils.SimpleEncryptDecrypt.Decrypt(store[0][1]));
                Assert.EndsWith("_" + (int)EGTOpenType.GEM, Utils.SimpleEncryptDecrypt.Decrypt(store[1][1]));
                // The fanpage button opens its URL with no parameter.
                Assert.Equal(s.Server.BaseUrl + "/fanpage", Application.OpenedUrls[2]);
            }
        }
    }
}
