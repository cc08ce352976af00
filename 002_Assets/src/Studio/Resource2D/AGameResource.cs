/*
 * Base for 2D resources: an id, a load Url, a status and cache settings, which GRQueue and
 * GRCacheGroup read and set.
 */
namespace Studio.Resource2D
{
    public abstract class AGameResource
    {
        public string id;
        public string signature;
        public string group { get; set; }
        public GRCacheType cacheType { get; set; }
        public GRPreloadType preloadType { get; set; }
        public GRIStatus status { get; set; }
        public abstract GRType type { get; }
        /// <summary>
        /// A null Url makes GRQueue download the resource from its base URL as an update.
        /// </summary>
        public string Url;
        public bool IsLocal;
    }
}
