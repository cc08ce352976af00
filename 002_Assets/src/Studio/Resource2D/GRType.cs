/*
 * Resource kinds; GRUtils2.Extensions maps any kind other than Text or Image to both extension
 * lists.
 */
namespace Studio.Resource2D
{
    public enum GRType
    {
        Unknown,
        Text,
        Image
    }
}
