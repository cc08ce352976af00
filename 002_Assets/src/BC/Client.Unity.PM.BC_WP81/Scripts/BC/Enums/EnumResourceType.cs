/*
 * Two-member enumeration of resource types; Internal is the zero default value.
 */
namespace Studio.BC
{
    public enum EnumResourceType
    {
        Internal,
        Local
    }
}
