using System;
using System.IO;
using BCPlayer;
using Xunit;

namespace Game.Tests
{
    public class DynamicResourceTests
    {
        [Fact]
        public void TheExampleLoadsATextAndAnImageWhichTheNextStartReadsFromTheCache()
        {
            var data = Path.Combine(Path.GetTempPath(), "bc-test-" + Guid.NewGuid().ToString("N"));
            var output = new StringWriter();
            using (var s = new Session(data, null, output))
            {
                s.Execute("dynamic Config/UserGiftPosition Sprites/btn_shop");
                s.Until(() => output.ToString().Contains("Sprites/btn_shop: Sprites/btn_shop.png 2x2"));
                Assert.Contains("Config/UserGiftPosition: {}", output.ToString());
                Assert.Contains("Sprites/btn_shop.png", s.Server.Assets.Downloads);
            }
            using (var s = new Session(data))
            {
                string url = s.Server.BaseUrl + "/resource", text = null;
                bool ready = false;
                DynamicResource.Api.Initialize(url + "/map.unity3d", "map.unity3d", url, () => ready = true, true);
                s.Until(() => ready);
                DynamicResource.Api.LoadText("Config/UserGiftPosition", t => text = t);
                s.Until(() => text != null);
                Assert.Empty(s.Server.Assets.Downloads);
            }
        }
    }
}
