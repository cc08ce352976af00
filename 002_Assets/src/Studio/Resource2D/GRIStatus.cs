/*
 * Status values Free, Error, Complete and TempRam for resources.
 */
namespace Studio.Resource2D
{
    public enum GRIStatus
    {
        Free,
        Error,
        Complete,
        TempRam
    }
}
