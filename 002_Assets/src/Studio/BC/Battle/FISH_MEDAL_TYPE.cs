/*
 * Kinds of catch medal: a regular medal or an undead boss's.
 */
namespace Studio.BC
{
    public enum FISH_MEDAL_TYPE
    {
        REGULAR_MEDAL,
        UNDEAD_BOSS_MEDAL
    }
}
