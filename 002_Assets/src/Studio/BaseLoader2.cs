/*
 * Static loading flags shared across the code; each stays false until something sets it.
 */
namespace Studio
{
    public static class BaseLoader2
    {
        public static bool IsInternalResource;
        public static bool HasStreamingAsset;
        public static bool EncryptFileName;
        public static bool IsCheckUpdate;
    }
}
