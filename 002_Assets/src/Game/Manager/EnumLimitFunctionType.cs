/*
 * Enumeration of limit function types; LimitFunctionData casts its parsed Type integer to it.
 */
namespace Studio.BC
{
    public enum EnumLimitFunctionType
    {
        MiniGame,
        NonBattle
    }
}
