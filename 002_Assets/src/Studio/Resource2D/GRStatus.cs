/*
 * Load stages of 2D resources, including a failed-config state.
 */
namespace Studio.Resource2D
{
    public enum GRStatus
    {
        NOT_INIT,
        LOAD_CONFIG,
        LOAD_CONFIG_ERROR,
        LOAD_RESOURCE,
        READY
    }
}
