/*
 * Drives the real game through the Player to test every way in and out of the lobby: logging in,
 * registering, quick play, social login, the saved login, forgotten passwords, server-side
 * resource changes, dropped connections and kicks. Each test opens a session with the shared
 * steps, acts on screen paths, and waits on visible text or on the server's state, which the test
 * can also change directly. A condition that never holds fails the test after the default wait of
 * Until, with a dump of the screen.
 */
using Studio;
using Studio.BC;
using Xunit;
using static Game.Tests.LobbySteps;

namespace Game.Tests
{
    public class LoginTests
    {
        const string Login = "BC2D/Main/Login/";

        [Fact]
        public void TwoAccountsInTurnEachSeeTheirOwnLobby()
        {
            using (var s = InLobby())
            {
                // These are the figures expected for player1, the account InLobby logs in by
                // default; gold is shown with a thousands separator.
                Assert.Equal("5", Text(s, Lobby + "PlayerInfo/Level"));
                Assert.Equal("50,000", Text(s, Lobby + "Charge/Gold/Value"));
                Assert.Equal("120", Text(s, Lobby + "Charge/Diamond/Value"));

                // This logs out through the controller rather than a button, so the login button
                // is awaited before LogIn types into the login form.
                BCGameController.Api.Logout();
                s.Until(() => s.Find(Login + "LoginButton") != null);
                LogIn(s, "player2");
                Assert.Equal("12", Text(s, Lobby + "PlayerInfo/Level"));
                Assert.Equal("250,000", Text(s, Lobby + "Charge/Gold/Value"));
                Assert.Equal("800", Text(s, Lobby + "Charge/Diamond/Value"));
            }
        }

        [Fact]
        public void AWrongPasswordOrAnUnreachableServerShowsItsMessageAndAnEmptyFieldIsRefusedBeforeSending()
        {
            using (var s = AtLogin())
            {
                // Only the user name is filled in, so the empty-field check must refuse the login
                // before anything reaches the server.
                s.Type(Login + "UserName", "player1");
                s.Click(Login + "LoginButton");
                UntilMessage(s, LanguageManager.api.GetKey("ID_GUI_LOGIN_EMPTY_FIELDS"));
                s.Click("BC2D/System/MessageBox/OkButton");
                s.Type(Login + "Password", "wrong");
                s.Click(Login + "LoginButton");
                UntilMessage(s, LanguageManager.api.GetKey("ID_GUI_LOGIN_WRONG_PASSWORD"));
                Assert.Null(s.Find(Lobby));
                // No token on the server's account confirms that the wrong password did not log
                // the player in.
                Assert.Null(s.Server.State.Accounts["player1"].Token);
                s.Click("BC2D/System/MessageBox/OkButton");
                // With the server stopped, the correct password must now produce the connection
                // error, which separates that message from a credentials failure.
                s.Server.Stop();
                s.Type(Login + "Password", "123456");
                s.Click(Login + "LoginButton");
                UntilMessage(s, LanguageManager.api.GetKey("ID_GUI_WEB_CONNECTION_ERROR"));
                Assert.Null(s.Find(Lobby));
            }
        }

        [Fact]
        public void ANewAccountRegisteredWithItsCaptchaGoesThroughCharacterCreationToTheLobby()
        {
            using (var s = AtLogin())
            {
                const string Register = "BC2D/Popup/Register/";
                s.Click(Login + "SignUpButton");
                // The captcha text is awaited first because it is read back from the screen and
                // typed into the answer field.
                s.Until(() => !string.IsNullOrEmpty(Text(s, Register + "CaptchaText")));
                s.Type(Register + "UserName", "newbie");
                s.Type(Register + "NickName", "Newbie");
                s.Type(Register + "Password", "abc123");
                s.Type(Register + "ConfirmPassword", "abc123");
                s.Type(Register + "Captcha", Text(s, Register + "CaptchaText"));
                s.Click(Register + "RegisterButton");
                // The popup closing is taken as the sign that registration succeeded.
                s.Until(() => s.Find("BC2D/Popup/Register") == null);
                // Login is clicked without typing anything, so this step relies on the login form
                // holding the new account after registration; Level 1 then marks a freshly created
                // character.
                s.Click(Login + "LoginButton");
                s.Until(() => Text(s, Lobby + "PlayerInfo/Nick") == "Newbie");
                Assert.Equal("1", Text(s, Lobby + "PlayerInfo/Level"));
            }
        }

        [Fact]
        public void QuickPlayAndFacebookReachTheLobby()
        {
            using (var s = AtLogin())
            {
                s.Click(Login + "QuickPlayButton");
                // Find(Lobby) is checked first so that, through the short-circuit, Text is not
                // read for a lobby that is not there yet.
                s.Until(() => s.Find(Lobby) != null && Text(s, Lobby + "PlayerInfo/Nick").StartsWith("Guest"));
            }
            using (var s = AtLogin())
            {
                s.Click(Login + "FacebookButton");
                s.Until(() => s.Find(Lobby) != null && Text(s, Lobby + "PlayerInfo/Nick").StartsWith("Fisher"));
            }
        }

        [Fact]
        public void TheSavedLoginLogsInByItselfOnTheNextStartUntilLogout()
        {
            // All three sessions share one data folder, which is what carries the saved login from
            // one start to the next.
            var data = Play.Folder();
            using (var s = AtLogin(null, data))
                LogIn(s, "player1");
            // Play.Start is used instead of AtLogin because the saved login is expected to skip
            // the login screen.
            using (var s = Play.Start(null, data))
            {
                s.Until(() => Text(s, Lobby + "PlayerInfo/Nick") == "Captain");
                BCGameController.Api.Logout();
                s.Until(() => s.Find(Login + "LoginButton") != null);
            }
            // After logout, a new start must stay on the login screen; two seconds without a lobby
            // stands for "no automatic login".
            using (var s = AtLogin(null, data))
            {
                s.Wait(2f);
                Assert.Null(s.Find(Lobby));
            }
        }

        [Fact]
        public void ForgotPasswordSendsTheRequestAndShowsTheAnswer()
        {
            using (var s = AtLogin())
            {
                s.Click(Login + "ForgotPasswordButton");
                s.Type("BC2D/Popup/ForgotPassword/UserName", "player1");
                s.Type("BC2D/Popup/ForgotPassword/Email", "nobody@example.com");
                s.Click("BC2D/Popup/ForgotPassword/SendButton");
                // A mismatched email is tried first, so both of the server's answers are covered.
                UntilMessage(s, LanguageManager.api.GetKey("ID_GUI_FORGOT_PASSWORD_WRONG_EMAIL"));
                s.Type("BC2D/Popup/ForgotPassword/Email", "player1@example.com");
                s.Click("BC2D/Popup/ForgotPassword/SendButton");
                UntilMessage(s, LanguageManager.api.GetKey("ID_GUI_FORGOT_PASSWORD_SENT"));
            }
        }

        [Fact]
        public void ResourcesCreditedByTheServerUpdateTheHeaderAndGemsComeWithAMessage()
        {
            using (var s = InLobby())
            {
                // This adds 1000 gold and 5 gems to the server's copy of the account: 50,000
                // becomes 51,000 and 120 becomes 125, and the gem notice takes 5 as its token.
                s.Server.State.ChangeResources("player1", 1000, 5);
                s.Until(() => Text(s, Lobby + "Charge/Gold/Value") == "51,000");
                Assert.Equal("125", Text(s, Lobby + "Charge/Diamond/Value"));
                UntilMessage(s, Key("ID_GUI_GEM_NOTIFY", "5"));
            }
        }

        [Fact]
        public void ADroppedConnectionOrAKickShowsTheMessageThenTheLoginScreen()
        {
            using (var s = InLobby())
            {
                s.Server.Socket.Drop("player1");
                UntilMessage(s, LanguageManager.api.GetKey("ID_GUI_CONNECTION_UNKNOWN"));
                s.Click("BC2D/System/MessageBox/OkButton");
                s.Until(() => s.Find(Login + "LoginButton") != null);

                LogIn(s, "player1");
                // Logging in again after the drop also shows that the session recovers; the kick
                // text is then shown verbatim instead of a localised key.
                s.Server.State.KickUser("player1", "Bye");
                UntilMessage(s, "Bye");
                s.Click("BC2D/System/MessageBox/OkButton");
                s.Until(() => s.Find(Login + "LoginButton") != null && s.Find(Lobby) == null);
            }
        }
    }
}
