/*
 * Enumeration of three open types; their values follow declaration order from zero.
 */
namespace Studio.BC
{
    public enum EGTOpenType
    {
        EGT,
        GOLD,
        GEM
    }
}
