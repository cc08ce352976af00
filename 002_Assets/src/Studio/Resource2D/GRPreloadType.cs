/*
 * Whether a 2D resource is preloaded or not.
 */
namespace Studio.Resource2D
{
    public enum GRPreloadType
    {
        None,
        Preload
    }
}
