/*
 * Enumeration of charge units, with None as the zero default value.
 */
namespace Studio.BC
{
    public enum EnumChargeUnit
    {
        None,
        Gold,
        Diamond,
        Ticket,
        Medal
    }
}
