/*
 * Numeric codes for user resource kinds, from None (0) to CHARM (5).
 */
namespace Studio.BC
{
    public enum EnumUserResourceType
    {
        None = 0,
        GOLD = 1,
        GEM = 2,
        TICKET = 3,
        MEDAL = 4,
        CHARM = 5
    }
}
