/*
 * Drives the client's start-up against a test server set to answer in different ways: a normal
 * boot, maintenance, a forced update, a config error code, or a stopped server. Each test starts a
 * fresh session with Play.Start and watches the loading status, the message box, and whether the
 * main BC2D interface ever appears. Status reads the loading status text, and PathOf builds the
 * scene path of an object that was found by type.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        static string Status(BCPlayer.Session s)
        {
            // Null while the loading screen is absent, so callers check before using the text.
            var go = s.Find("GameActivator/DownloadStatus/StatusText");
            return go == null ? null : go.GetComponent<Text>().text;
        }

        [Fact]
        public void StartShowsTheLoadingStatusLoadsTheConfigsAndEndsOnTheLoginScreen()
        {
            using (var s = Play.Start())
            {
                var statuses = new HashSet<string>();
                // Each poll adds the current status, so every text shown during the boot is kept,
                // null included.
                s.Until(() => { statuses.Add(Status(s)); return s.Find("BC2D/Main/Login") != null; });
                Assert.Contains(statuses, t => t != null && t.StartsWith("Tải config từ máy chủ"));
                Assert.Contains("Đang xử lý dữ liệu", statuses);
                Assert.Equal("100%", s.Find("GameActivator/DownloadStatus/ProgressText").GetComponent<Text>().text);
                // The configs were actually loaded: the fish wiki and the shop are filled.
                Assert.NotEmpty(BCCache.Api.DataConfig.FishWiki);
                Assert.NotEmpty(BCCache.Api.DataConfig.Shop);
                Assert.Equal("Đăng nhập", LanguageManager.api.GetKey("ID_GUI_LOGIN_TITLE"));
                Assert.True(s.Shows("LoginButton [button]"));
                Assert.Equal("minigame", BCConfig.Api.MGName);
                // The session's own commands must also run.
                Assert.True(s.Execute("frames"));
                Assert.True(s.Execute("wait soon"));
            }
        }

        [Fact]
        public void MaintenanceShowsItsMessageGoesNoFurtherAndItsOkQuits()
        {
            using (var s = Play.Start(new ServerSettings { Maintain = true }))
            {
                s.Until(() => s.Shows("Máy chủ đang bảo trì"));
                // After a second's wait there is still no BC2D and the loader component is gone,
                // so the boot went no further than the message.
                s.Wait(1f);
                Assert.Null(s.Find("BC2D"));
                Assert.Null(s.Find("GameActivator").GetComponent<BCLoading>());
                // The click command returns false here.
                Assert.False(s.Execute("click GameActivator/CanvasTranform/MessageBox/OkButton"));
            }
        }

        [Fact]
        public void ForcedUpdateShowsItsMessageAndOkOpensTheUpdateUrl()
        {
            var settings = new ServerSettings { ForceUpdate = true };
            using (var s = Play.Start(settings))
            {
                // Cleared so that Last below is the URL opened by this OK.
                Application.OpenedUrls.Clear();
                s.Until(() => s.Shows(settings.ForceUpdateMessage));
                // The OK button is found by name and type, and PathOf gives the path that Click
                // needs.
                var ok = Object.FindObjectsOfType<Button>().First(b => b.name == "OkButton");
                s.Click(PathOf(ok.transform));
                Assert.Equal(settings.ForceUpdateUrl, Application.OpenedUrls.Last());
                Assert.Null(s.Find("BC2D"));
            }
        }

        [Fact]
        public void AConfigErrorShowsTheErrorBoxAndOkRetriesUntilTheServerAnswers()
        {
            var settings = new ServerSettings { ServiceConfig = ServiceConfigMode.ErrorCode };
            using (var s = Play.Start(settings))
            {
                s.Until(() => s.Shows("Lỗi config 2"));
                // The same settings object is changed while the session runs, so the retry after
                // OK gets a normal answer.
                settings.ServiceConfig = ServiceConfigMode.Normal;
                var ok = Object.FindObjectsOfType<Button>().First(b => b.name == "OkButton");
                s.Click(PathOf(ok.transform));
                s.Until(() => s.Find("BC2D/Main/Login") != null);
            }
        }

        [Fact]
        public void AnUnreachableConfigIsRetriedUntilTheServerAnswers()
        {
            using (var s = Play.Start())
            {
                // While the server is stopped, the status shows a retry count and no BC2D appears;
                // starting the server again lets the boot reach login.
                s.Server.Stop();
                s.Until(() => Status(s) != null && Status(s).Contains("retry["));
                Assert.Null(s.Find("BC2D"));
                s.Server.Start();
                s.Until(() => s.Find("BC2D/Main/Login") != null);
            }
        }

        [Fact]
        public void TheOnlineBuildPlaysOnTheServerOfTheOnlineEntry()
        {
            using (var s = LobbySteps.InLobby())
                Assert.Equal("BC1", BCModel.Api.AccountInfo.CurrentServer.Code);
        }

        static string PathOf(Transform t)
        {
            // Walks up to the root: OkButton under MessageBox under CanvasTranform under
            // GameActivator gives "GameActivator/CanvasTranform/MessageBox/OkButton".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
