/*
 * Two-member enumeration that LimitFunctionData casts its parsed hiddenType integer into.
 */
namespace Studio.BC
{
    public enum HiddenType
    {
        hidden,
        disable
    }
}
