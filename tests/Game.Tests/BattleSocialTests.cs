/*
 * Runs a second client as a separate dotnet process, so that two players share one battle table
 * with the test's own session. SecondPlayer starts that process, logs it in as player2 and enters
 * the fishing room through a script written to its standard input, then appends the caller's
 * script and a final quit. The caller must dispose the returned Process. The test then watches
 * from player1's session what player2's script does: chat, a gift and a purchase, along with the
 * gold and gems at player2's seat.
 */
using System;
using System.Diagnostics;
using BCPlayer;
using GameServer;
using Xunit;
using static Game.Tests.BattleTests;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class BattleSocialTests
    {
        /// <summary>A second Player, in its own process and data folder, on the session's server, running the script (its output shown).</summary>
        public static Process SecondPlayer(Session s, string script)
        {
            // Runs the Player assembly with dotnet and points it at this session's server through
            // --server.
            var player = new ProcessStartInfo("dotnet", "\"" + typeof(Session).Assembly.Location + "\" --server=" + s.Server.ServiceConfigUrl)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // BC_DATA gives the second client its own data folder from Play.Folder, apart from
            // this session's.
            player.Environment["BC_DATA"] = Play.Folder();
            var second = Process.Start(player);
            // Echoes each output line to the console; BeginOutputReadLine starts the asynchronous
            // reads that feed this handler.
            second.OutputDataReceived += (sender, e) => Console.WriteLine(e.Data);
            second.BeginOutputReadLine();
            // The fixed waits give the process time to boot and log in before its clicks; the
            // trailing quit lets WaitForExit return.
            second.StandardInput.Write("wait 8\ntype BC2D/Main/Login/UserName player2\ntype BC2D/Main/Login/Password 123456\n"
                + "click BC2D/Main/Login/LoginButton\nwait 3\nclick BC2D/Main/Central/Buttons/BanCa/Feature\nwait 2\n" + script + "quit\n");
            return second;
        }

        [Fact]
        public void AtATableWeChatSendGiftsAndSeeEachOthersGoldAndGemsAndTheOtherPlayersInfo()
        {
            using (var s = Enter("player1"))
            {
                const string theirDesk = View + "Desk1/";
                var sailor = s.Server.State.Accounts["player2"].Player;
                // Gives player2 one of item 2, which their script sends as Gift_2.
                sailor.Consumables[2] = 1;
                // a challenge's battle, started meanwhile, plays at tables of its own
                s.Execute("server challenge 1 start");
                // Two taps are two shots at the default bet of 10, taking player2 from 250,000 to
                // 249,980 gold; buying gun 2 takes 100 of their 800 gems, leaving 700.
                using (var second = SecondPlayer(s, "tap 320 700\nwait 1\ntap 320 700\nclick " + View + "Chat\nclick " + View + "ChatPanel/Chat_1\nclick " + View + "Desk0/AvatarButton\nwait 1\n"
                    + "click BC2D/Popup/OtherUserInfo/GiftList/Gift_2\nclick " + View + "Skin\nclick BC2D/Popup/ChangeSkinIngameView/Scroller/PrefabGun_1/GunLock\n"
                    + "click BC2D/PopupNotify/BuySkinItemConfirm/PurchaseButton\nwait 8\n"))
                {
                    // 40 seconds covers starting the second process and its scripted waits.
                    s.Until(() => Text(s, theirDesk + "ChatText") == Key("ID_GUI_CHAT_1"), 40);
                    s.Until(() => Text(s, View + "TopPriorityContent/GiftItemUserVisible/ItemName") == Key("ID_GUI_ITEM_NAME_2"));
                    s.Click(theirDesk + "AvatarButton");
                    s.Until(() => Text(s, "BC2D/Popup/OtherUserInfo/NickText") == "Sailor");
                    Assert.Equal("249,980", Text(s, "BC2D/Popup/OtherUserInfo/GoldText"));
                    s.Until(() => Text(s, theirDesk + "GemText") == "700");
                    // With item 1 removed from player1, sending Gift_1 is refused with a message.
                    s.Server.State.Accounts["player1"].Player.Consumables.Remove(1);
                    s.Click("BC2D/Popup/OtherUserInfo/GiftList/Gift_1");
                    UntilMessage(s, Key("ID_GUI_FRIEND_NOT_ALLOWED"));
                    s.Click("BC2D/Popup/OtherUserInfo/GiftList/Gift_85");
                    s.Until(() => s.Find("BC2D/Popup/OtherUserInfo") == null);
                    Assert.Equal(1, sailor.Consumables[85]);
                    // player1 now holds the one item 2 that player2 sent.
                    Assert.Equal(1, s.Server.State.Accounts["player1"].Player.Consumables[2]);
                    s.Click(View + "Chat");
                    s.Click(View + "ChatPanel/Chat_2");
                    s.Until(() => Text(s, View + "Desk0/ChatText") == Key("ID_GUI_CHAT_2"));
                    s.Click(View + "Desk0/AvatarButton");
                    s.Until(() => s.Find("BC2D/Popup/UserInfoFullView/UserInfo") != null);
                    // The script ends with quit, so an exit within 20 seconds shows it ran to the
                    // end.
                    Assert.True(second.WaitForExit(20000));
                }
            }
        }
    }
}
