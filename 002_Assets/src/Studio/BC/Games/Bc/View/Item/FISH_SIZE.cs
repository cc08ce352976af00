/*
 * Fish size classes, valued 0 (NONE) to 5 (BOSS) in declaration order.
 */
namespace Studio.BC
{
    public enum FISH_SIZE
    {
        NONE,
        SMALL,
        MEDIUM,
        BIG,
        GOLD,
        BOSS
    }
}
