/*
 * Enumeration of three configuration types, valued 0 to 2 in declaration order.
 */
namespace Studio.BC
{
    public enum EnumConfigType
    {
        Dev,
        Online,
        EGT
    }
}
