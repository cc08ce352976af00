/*
 * Cache kinds for a 2D game resource.
 */
namespace Studio.Resource2D
{
    public enum GRCacheType
    {
        NoCache,
        RamCache,
        RamPersistent,
        Disk
    }
}
