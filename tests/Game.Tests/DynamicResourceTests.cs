/*
 * Runs two sessions over one data folder. The first sets DynamicResource up from the server's
 * resource URL and loads a text and a texture, which fills the cache. The second initializes
 * against the same URL and reads the text back without a single download.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DynamicResourceTests
    {
        [Fact]
        public void DynamicResourceLoadsATextAndAnImageWhichTheNextStartReadsFromTheCache()
        {
            var data = Play.Folder();
            string text = null;
            Texture2D image = null;
            using (var s = Play.Start(null, data))
            {
                s.Server.Assets.Broken.Add("map.unity3d"); // the map comes empty, then whole: its load is tried again
                // The one-second wait lets the broken map load happen before the fault is cleared
                // and the load is tried again.
                DynamicResource.Init(s.Server.BaseUrl + "/resource", null, null);
                s.Wait(1f);
                s.Server.Assets.Broken.Clear();
                s.Until(() => DynamicResource.Api.Status == Studio.Resource2D.GRStatus.READY);
                DynamicResource.Api.LoadText("Config/UserGiftPosition", t => text = t);
                DynamicResource.Api.LoadTexture("Sprites/btn_shop", t => image = t);
                s.Until(() => text != null && image != null);
                Assert.Equal("{}\n", text);
                Assert.Equal(2, image.width);
                Assert.Contains("Sprites/btn_shop.png", s.Server.Assets.Downloads);
            }
            using (var s = Play.Start(null, data))
            {
                string url = s.Server.BaseUrl + "/resource";
                text = null;
                // The last argument and the callback make the load run once the cached map is
                // ready, and the empty download list shows the cache was used.
                DynamicResource.Api.Initialize(url + "/map.unity3d", "map.unity3d", url, () => DynamicResource.Api.LoadText("Config/UserGiftPosition", t => text = t), true);
                s.Until(() => text != null);
                Assert.Empty(s.Server.Assets.Downloads);
            }
        }
    }
}
