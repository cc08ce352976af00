/*
 * Startup tests that load the game from asset bundles served by the test server and inspect the
 * list of what it downloaded. StartFromBundles opens a Session on a data folder with
 * EnumResourceType.Internal. A second Session on the same folder starts from whatever the first
 * one left there.
 */
using System.Linq;
using BCPlayer;
using Studio.BC;
using Xunit;

namespace Game.Tests
{
    public class AssetBundleTests
    {
        const string LoginButton = "BC2D/Main/Login/LoginButton";

        static Session StartFromBundles(string dataPath)
        {
            return new Session(dataPath, null, null, EnumResourceType.Internal);
        }

        [Fact]
        public void TheGameStartsFromDownloadedBundlesAndNextTimeDownloadsOnlyTheChangedOne()
        {
            var data = Play.Folder();
            using (var s = StartFromBundles(data))
            {
                s.Until(() => s.Find(LoginButton) != null);
                Assert.True(s.Shows("Đăng nhập"), "the texts come from the localize bundle");
                Assert.Contains("config_global", s.Server.Assets.Downloads);
                // No bundle is downloaded twice: the download list has no repeats.
                Assert.Equal(s.Server.Assets.Downloads.Distinct().Count(), s.Server.Assets.Downloads.Count);
            }
            using (var s = StartFromBundles(data))
            {
                // After the server verb for prefabs_views, the second start downloads that bundle
                // and nothing else.
                s.Execute("server bundle prefabs_views");
                s.Until(() => s.Find(LoginButton) != null);
                Assert.Equal(new[] { "prefabs_views" }, s.Server.Assets.Downloads);
            }
        }

        [Fact]
        public void AFailedDownloadStopsTheStartWithAMessageWhoseOkTriesAgain()
        {
            using (var s = StartFromBundles(Play.Folder()))
            {
                // The broken atlas stops the start before the BC2D root is built. Pressing Ok in
                // the message box starts over, and it succeeds once the verb without broken has
                // been sent.
                s.Execute("server bundle atlas broken");
                s.Until(() => s.Shows("Khởi tạo dữ liệu thất bại. Vui lòng tải lại dữ liệu!"));
                Assert.Null(s.Find("BC2D"));
                s.Execute("server bundle atlas");
                s.Click("GameActivator/MessageBox/OkButton");
                s.Until(() => s.Find(LoginButton) != null);
            }
        }
    }
}
