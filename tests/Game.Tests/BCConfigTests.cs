/*
 * Tests of BCConfig's bullet delay and bounce, which keep one value per source and clamp the
 * result. Fresh clears the shared BCConfig.Api and returns it, because the config is a single
 * instance kept between tests.
 */
using Studio.BC;
using Xunit;

namespace Game.Tests
{
    public class BCConfigTests
    {
        static BCConfig Fresh()
        {
            BCConfig.Api.Clear();
            return BCConfig.Api;
        }

        [Fact]
        public void GunSpeedShortensTheBulletDelayWithinItsClampsAndRemovingItRestoresIt()
        {
            var config = Fresh();
            config.AddGunBulletSpeed(EnumGunSpeedSource.GUN, 0.25f);
            // With a base of 0.2, the delay is 0.2 / (1 + speed): 0.25 gives 0.16 and 0.5 gives
            // about 0.1333, compared to four decimals.
            Assert.Equal(0.2f / 1.25f, config.M_BulletDelay, 4);
            config.AddGunBulletSpeed(EnumGunSpeedSource.GUN, 0.5f); // the same source replaces its earlier speed
            Assert.Equal(0.2f / 1.5f, config.M_BulletDelay, 4);
            config.AddGunBulletSpeed(EnumGunSpeedSource.GUN, 3f);
            // Speed 3 would give 0.2 / 4 = 0.05, which is raised to the floor of 0.1.
            Assert.Equal(0.1f, config.M_BulletDelay, 4); // fastest allowed
            config.AddGunBulletSpeed(EnumGunSpeedSource.GUN, -0.75f);
            // Speed -0.75 would give 0.2 / 0.25 = 0.8, which is lowered to 0.5.
            Assert.Equal(0.5f, config.M_BulletDelay, 4); // slowest allowed
            config.RemoveGunBulletSpeed(EnumGunSpeedSource.GUN);
            Assert.Equal(0.2f, config.M_BulletDelay, 4);
        }

        [Fact]
        public void ResetBulletDelayForgetsEarlierSpeeds()
        {
            var config = Fresh();
            config.AddGunBulletSpeed(EnumGunSpeedSource.GUN, 1f);
            config.ResetGunBulletDelay();
            // The reset alone brings the delay back to its base of 0.2.
            Assert.Equal(0.2f, config.M_BulletDelay, 4);
            config.AddGunBulletSpeed(EnumGunSpeedSource.GUN, 0.25f);
            Assert.Equal(0.2f / 1.25f, config.M_BulletDelay, 4);
        }

        [Fact]
        public void GunBounceIsReplacedPerSourceAndClampedBetweenOneAndTen()
        {
            var config = Fresh();
            config.AddGunBulletBounce(EnumGunBounceSource.GUN, 3);
            Assert.Equal(3, config.M_BulletBounce);
            config.AddGunBulletBounce(EnumGunBounceSource.GUN, 20);
            // 20 is cut down to the top of 10, while a later 3 from the same source replaces it
            // outright.
            Assert.Equal(10, config.M_BulletBounce);
            config.AddGunBulletBounce(EnumGunBounceSource.GUN, 3);
            Assert.Equal(3, config.M_BulletBounce);
            config.RemoveGunBulletBounce(EnumGunBounceSource.GUN);
            // With no source left the bounce is 0, so the lower clamp of 1 does not apply then.
            Assert.Equal(0, config.M_BulletBounce);
            config.ResetGunBulletBounce();
            Assert.Equal(0, config.M_BulletBounce);
        }
    }
}
