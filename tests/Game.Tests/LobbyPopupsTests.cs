/*
 * Drives lobby popups for player1, or player2 where passed: mail, leaderboard, friends, profile
 * edits, gift codes, avatar, quests, VIP pages, top-up, quick-buy and language. Open clicks a
 * lobby feature and waits for a given path, which can be a deep child so the popup's list has
 * loaded. Some tests log out and back in as the other account, so changes in the server's shared
 * state are checked from both sides. Popup and Profile are internal, so other classes in the
 * assembly can use them.
 */
using System.Linq;
using Studio.BC;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class LobbyPopupsTests
    {
        internal const string Popup = "BC2D/Popup/";
        const string Notify = "BC2D/PopupNotify/";
        internal const string Profile = Popup + "UserInfoFullView/UserInfo/";

        /// <summary>
        /// Waits one second, clicks the feature, then waits for view. Passing a child path makes
        /// the caller wait for content, not just the popup.
        /// </summary>
        internal static void Open(BCPlayer.Session s, string feature, string view)
        {
            s.Wait(1f);
            s.Click(Lobby + "Buttons/" + feature + "/Feature");
            s.Until(() => s.Find(view) != null);
        }

        [Fact]
        public void ALetterIsReadThenItsTwoRewardsAreReceived()
        {
            using (var s = InLobby())
            {
                const string Mail = Popup + "MailView/List/Mail_1/";
                s.Click(Lobby + "Buttons/Mail/Feature");
                s.Until(() => s.Find(Mail) != null);
                // The welcome letter lists 5,000 gold and one item 2. Reading marks it read and
                // shows its text. Receiving raises gold from 50,000 to 55,000, adds one item 2 and
                // disables the button.
                Assert.Equal("5,000 " + Key("ID_GUI_ITEM_NAME_ResourcesGold") + ", 1 " + Key("ID_GUI_ITEM_NAME_2"), Text(s, Mail + "Rewards"));
                s.Click(Mail + "ReadButton");
                s.Until(() => Text(s, Mail + "Status") == Key("ID_GUI_MAIL_STATUS_Read"));
                Assert.Equal(Key("ID_MAIL_DESC_WELCOME"), Text(s, Popup + "MailView/Desc"));
                s.Click(Mail + "ReceiveButton");
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == "55,000");
                s.Until(() => BCModel.Api.Player.Inventory.ListConsumable.Any(x => x.Id == 2 && x.Quantity == 1));
                Assert.False(s.Find(Mail + "ReceiveButton").GetComponent<Button>().interactable);
            }
        }

        [Fact]
        public void APushedLetterJoinsTheMailboxAndOnlyLettersWithoutPendingRewardsAreDeleted()
        {
            using (var s = InLobby())
            {
                s.Click(Lobby + "Buttons/Mail/Feature");
                s.Until(() => s.Find(Popup + "MailView/List/Mail_1") != null);
                // A letter with 777 gold sent by the server appears as Mail_2 while the popup is
                // open. Deleting it unreceived is refused, receive all reaches 50,000 + 5,000 +
                // 777 = 55,777, and delete all then clears both letters.
                s.Server.State.Lobby.SendMail("player1", 777);
                s.Until(() => Text(s, Popup + "MailView/List/Mail_2/Rewards") == "777 " + Key("ID_GUI_ITEM_NAME_ResourcesGold"));
                s.Click(Popup + "MailView/List/Mail_2/DeleteButton");
                s.Until(() => Text(s, "BC2D/System/MessageBox/MessageText") == Key("ID_GUI_MAIL_NOT_RECEIVED"));
                s.Click(Popup + "MailView/ReceiveAllButton");
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == "55,777");
                s.Click(Popup + "MailView/DeleteAllButton");
                s.Until(() => s.Find(Popup + "MailView/List/Mail_1") == null && s.Find(Popup + "MailView/List/Mail_2") == null);
            }
        }
    
        [Fact]
        public void TheLeaderboardRanksTheServersPlayersByLevel()
        {
            using (var s = InLobby())
            {
                // Waiting for Rank_2 ensures both rows exist. Sailor at level 12 ranks first, and
                // Captain at level 5 ranks second, which is player1's rank.
                Open(s, "LeaderBoard", Popup + "LeaderboardView/List/Rank_2");
                Assert.Equal(Key("ID_GUI_LEADERBOARD_ROW", "1", "Sailor", "12"), Text(s, Popup + "LeaderboardView/List/Rank_1"));
                Assert.Equal(Key("ID_GUI_LEADERBOARD_ROW", "2", "Captain", "5"), Text(s, Popup + "LeaderboardView/List/Rank_2"));
                Assert.Equal(Key("ID_GUI_LEADERBOARD_MY_RANK", "2"), Text(s, Popup + "LeaderboardView/MyRank"));
            }
        }

        [Fact]
        public void AFriendRequestIsAcceptedByTheOtherAccountThenAGiftIsSentAndReceived()
        {
            using (var s = InLobby())
            {
                // Captain (player1) requests Sailor from the recommendations, which drops Sailor
                // from that list. As Sailor the request is accepted and one item 2 is gifted,
                // which disables the gift button. Back as Captain the gift lands in the inventory.
                const string List = Popup + "FriendView/List/";
                Open(s, "Friend", Popup + "FriendView");
                s.Click(Popup + "FriendView/RecommendTab");
                s.Until(() => s.Find(List + "Friend_Sailor/SendRequest/btn") != null);
                s.Click(List + "Friend_Sailor/SendRequest/btn");
                s.Until(() => s.Find(List + "Friend_Sailor") == null);

                BCGameController.Api.Logout();
                s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
                LogIn(s, "player2");
                Open(s, "Friend", Popup + "FriendView");
                s.Click(Popup + "FriendView/RequestTab");
                s.Until(() => s.Find(List + "Friend_Captain/AcceptRequest/btn") != null);
                s.Click(List + "Friend_Captain/AcceptRequest/btn");
                s.Until(() => s.Find(List + "Friend_Captain") == null);
                s.Click(Popup + "FriendView/FriendTab");
                s.Until(() => s.Find(List + "Friend_Captain/SendGift/btn") != null);
                s.Click(List + "Friend_Captain/SendGift/btn");
                s.Until(() => Text(s, "BC2D/System/FlyText") == Key("ID_GUI_FRIEND_SEND_GIFT_MESSAGE", "1", Key("ID_GUI_ITEM_NAME_2"), "Captain"));
                s.Until(() => !s.Find(List + "Friend_Captain/SendGift/btn").GetComponent<Button>().interactable);

                BCGameController.Api.Logout();
                s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
                LogIn(s, "player1");
                Open(s, "Friend", List + "Friend_Sailor/ReceiveGift/btn");
                s.Click(List + "Friend_Sailor/ReceiveGift/btn");
                s.Until(() => Text(s, "BC2D/System/FlyText") == Key("ID_GUI_FRIEND_RECIEVE_GIFT_MESSAGE", "1", Key("ID_GUI_ITEM_NAME_2"), "Sailor"));
                s.Until(() => BCModel.Api.Player.Inventory.ListConsumable.Any(x => x.Id == 2 && x.Quantity == 1));
            }
        }
    
        [Fact]
        public void ContactInfoIsUpdatedOnceSomethingIsTypedAndTheFirstUpdateIsRewarded()
        {
            using (var s = InLobby())
            {
                Open(s, "ShowUserInfo", Profile);
                // An empty email keeps update off, and a phone enables it. The first update grants
                // 1,000 gold (reaching 51,000), stores the phone on the server and hides the
                // reward marker.
                s.Type(Profile + "inputEmail", "");
                Assert.False(s.Find(Profile + "btnUpdate").GetComponent<Button>().interactable);
                s.Type(Profile + "inputPhone", "0901234567");
                s.Click(Profile + "btnUpdate");
                UntilMessage(s, Key("ID_GUI_UPDATE_INFO_SUCCESS"));
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == "51,000");
                Assert.Equal("0901234567", s.Server.State.Accounts["player1"].Phone);
                Assert.Null(s.Find(Profile + "UpdateReward"));
            }
        }

        [Fact]
        public void TheNickChangesWithTheChangeNickCard()
        {
            using (var s = InLobby())
            {
                Open(s, "ShowUserInfo", Profile);
                // Renaming to Bosun uses a nick card, leaving one of consumable 1 on the server.
                // It updates both the lobby nick and the profile field.
                s.Click(Profile + "btnEditNick");
                s.Type(Notify + "ChangeNickView/Nick", "Bosun");
                s.Click(Notify + "ChangeNickView/OKButton");
                s.Until(() => Text(s, Lobby + "PlayerInfo/Nick") == "Bosun" && Text(s, Profile + "inputNick") == "Bosun");
                Assert.Equal(1, s.Server.State.Accounts["player1"].Player.Consumables[1]);
            }
        }

        [Fact]
        public void ThePasswordChangesAndTheNextLoginNeedsTheNewOne()
        {
            using (var s = InLobby())
            {
                Open(s, "ShowUserInfo", Profile);
                // The client keeps the new password. The old one then gets the wrong-password
                // message, and the new one reaches the lobby as Captain.
                s.Click(Profile + "btnChangePass");
                s.Type(Notify + "ChangePasswordView/Password", "123456");
                s.Type(Notify + "ChangePasswordView/NewPassword", "abcdef");
                s.Type(Notify + "ChangePasswordView/ConfirmPassword", "abcdef");
                s.Click(Notify + "ChangePasswordView/OKButton");
                UntilMessage(s, Key("ID_GUI_CHANGE_PASSWORD_SUCCESS"));
                Assert.Equal("abcdef", BCModel.Api.AccountInfo.BasePassword);
                BCGameController.Api.Logout();
                s.Until(() => s.Find("BC2D/Main/Login/LoginButton") != null);
                s.Type("BC2D/Main/Login/UserName", "player1");
                s.Type("BC2D/Main/Login/Password", "123456");
                s.Click("BC2D/Main/Login/LoginButton");
                UntilMessage(s, Key("ID_GUI_LOGIN_WRONG_PASSWORD"));
                s.Click("BC2D/System/MessageBox/OkButton");
                s.Type("BC2D/Main/Login/Password", "abcdef");
                s.Click("BC2D/Main/Login/LoginButton");
                s.Until(() => Text(s, Lobby + "PlayerInfo/Nick") == "Captain");
            }
        }

        [Fact]
        public void AGiftCodeGivesItsRewardOnce()
        {
            using (var s = InLobby())
            {
                Open(s, "ShowUserInfo", Profile);
                s.Click(Profile + "GiftCodeButton");
                // The two codes differ only in case and the second is refused as used, so codes
                // are matched regardless of case.
                s.Type(Notify + "GiftCodeView/Code", "bc2024");
                s.Click(Notify + "GiftCodeView/OKButton");
                UntilMessage(s, Key("ID_GUI_GIFT_CODE_SUCCESS"));
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == "51,000");
                s.Click(Profile + "GiftCodeButton");
                s.Type(Notify + "GiftCodeView/Code", "BC2024");
                s.Click(Notify + "GiftCodeView/OKButton");
                UntilMessage(s, Key("ID_GUI_GIFT_CODE_USED"));
            }
        }

        [Fact]
        public void ThePickedAvatarBecomesThePlayersAvatar()
        {
            using (var s = InLobby())
            {
                Open(s, "ShowUserInfo", Profile);
                s.Click(Profile + "ChangeAvatarButton");
                // Picks the third avatar cell. OK closes the view and sets avatar 3 on the server
                // and in the client model.
                s.Until(() => s.Find(Notify + "ChangeAvatarView/Scroller/PrefabItem_2/avatar_3") != null);
                s.Click(Notify + "ChangeAvatarView/Scroller/PrefabItem_2/avatar_3");
                s.Click(Notify + "ChangeAvatarView/OKButton");
                s.Until(() => s.Find(Notify + "ChangeAvatarView") == null);
                Assert.Equal("3", s.Server.State.Accounts["player1"].Player.Avatar);
                Assert.Equal("3", BCModel.Api.Player.InfoBase.Avatar);
            }
        }

        [Fact]
        public void TheFacebookLifeQuestIsClaimedOnceTheAccountIsLinked()
        {
            using (var s = InLobby())
            {
                // The button's name carries its quest key. It stays off until Facebook is linked
                // from the profile tab. Claiming adds 6,000 gold (reaching 56,000) and marks the
                // quest received.
                const string Button = Popup + "UserInfoFullView/Quest/Scroller/UserQuestCell_0/btnReceive_ID_GUI_QUEST_DESC_CONNECT_1_1";
                Open(s, "Quest", Button);
                Assert.False(s.Find(Button).GetComponent<Button>().interactable);
                s.Click(Popup + "UserInfoFullView/UserInfoTab");
                s.Click(Profile + "LinkFacebookTextButton");
                UntilMessage(s, Key("ID_MESSAGE_SYNC_FB_SUCCESS"));
                s.Click(Popup + "UserInfoFullView/QuestTab");
                s.Until(() => s.Find(Button).GetComponent<Button>().interactable);
                s.Click(Button);
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == "56,000");
                s.Until(() => Text(s, Popup + "UserInfoFullView/Quest/Scroller/UserQuestCell_0/txtReceive") == Key("ID_GUI_ALREADY_RECEIVE"));
            }
        }
    
        [Fact]
        public void TheVipPagesTurnBothWaysAndWrapAround()
        {
            using (var s = InLobby())
            {
                const string Vip = Notify + "VipInfoView/";
                Open(s, "ShowUserInfo", Profile);
                s.Click(Profile + "btnVip");
                // VIP 0 shows 100,000 needed for level 1. Next goes to 1, Next again wraps to 0
                // and Previous wraps back to 1, so this view has only levels 0 and 1.
                s.Until(() => Text(s, Vip + "txtVipN") == Key("ID_GUI_VIP_N", "0"));
                Assert.Equal(Key("ID_GUI_VIP_REQUIRED", "100,000", "1"), Text(s, Vip + "txtRequired"));
                s.Click(Vip + "btnNext");
                Assert.Equal(Key("ID_GUI_VIP_N", "1"), Text(s, Vip + "txtVipN"));
                Assert.Equal(Key("ID_GUI_VIP_DESC_1", "10"), Text(s, Vip + "txtVipDesc"));
                s.Click(Vip + "btnNext");
                Assert.Equal(Key("ID_GUI_VIP_N", "0"), Text(s, Vip + "txtVipN"));
                s.Click(Vip + "btnPrevious");
                Assert.Equal(Key("ID_GUI_VIP_N", "1"), Text(s, Vip + "txtVipN"));
            }
        }

        [Fact]
        public void ATopUpPackageIsRefusedUnpaid()
        {
            using (var s = InLobby())
            {
                // Without payment the 120-gem package fails and diamonds stay at 120.
                Open(s, "Charge", Notify + "GemView/List/bc.gem.120");
                Assert.Equal(Key("ID_GUI_IAP_PACKAGE_2", "120", "20,000"), Text(s, Notify + "GemView/List/bc.gem.120/Text"));
                s.Click(Notify + "GemView/List/bc.gem.120");
                UntilMessage(s, Key("ID_GUI_IAP_FAILED"));
                Assert.Equal("120", Text(s, Lobby + "Charge/Diamond/Value"));
            }
        }

        [Fact]
        public void WithoutACardTheNickCardIsQuickBoughtWithGems()
        {
            using (var s = InLobby("player2"))
            {
                Open(s, "ShowUserInfo", Profile);
                s.Click(Profile + "btnEditNick");
                // player2 has no nick card, so editing offers a quick buy. Buying two opens the
                // nick view, leaves 780 diamonds and puts two cards in the inventory.
                s.Until(() => Text(s, "BC2D/System/ConfirmBox/MessageText") == Key("ID_MESSAGE_BUY_ITEM_NOT_ENOUGH_1"));
                s.Click("BC2D/System/ConfirmBox/ConfirmButton");
                s.Type(Notify + "BuyItemView/Quantity", "2");
                s.Click(Notify + "BuyItemView/OKButton");
                s.Until(() => s.Find(Notify + "ChangeNickView") != null);
                Assert.Equal("780", Text(s, Lobby + "Charge/Diamond/Value"));
                Assert.Contains(BCModel.Api.Player.Inventory.ListConsumable, x => x.Id == 1 && x.Quantity == 2);
            }
        }

        [Fact]
        public void TheLanguageSwitchesToEnglishAfterARestart()
        {
            using (var s = InLobby())
            {
                // Choosing the second language and confirming the restart switches labels to
                // English and saves en on the server, with one BC2D root left. With en then
                // removed from the language data, choosing the first language must log no errors.
                const string Languages = Popup + "ChangeLanguage/Scroller/";
                Open(s, "Setting", Popup + "SettingView/LanguageButton");
                s.Click(Popup + "SettingView/LanguageButton");
                s.Until(() => s.Find(Languages + "PrefabItem_1") != null);
                s.Click(Languages + "PrefabItem_1/SelectButton");
                s.Click(Popup + "ChangeLanguage/ConfirmButton");
                s.Until(() => s.Find("BC2D/System/ConfirmBox/ConfirmButton") != null);
                s.Click("BC2D/System/ConfirmBox/ConfirmButton");
                s.Until(() => Text(s, Lobby + "Buttons/Mail/Label") == "Mail");
                Assert.Equal("en", s.Server.State.Accounts["player1"].Language);
                Assert.Single(UnityStandIn.Player.Roots, r => r.name == "BC2D");
                BCConfig.Api.M_LanguageData.Data.Remove("en");
                Open(s, "Setting", Popup + "SettingView/LanguageButton");
                s.Click(Popup + "SettingView/LanguageButton");
                s.Until(() => s.Find(Languages + "PrefabItem_0") != null);
                s.Click(Languages + "PrefabItem_0/SelectButton");
                Assert.Empty(UnityStandIn.Player.Errors);
            }
        }
    }
}
