/*
 * Fish states; BCFishPath moves SWIM fish and drops DISAPEAR ones.
 */
namespace Studio.BC
{
    public enum FISH_STATE
    {
        SWIM,
        DIE,
        DISAPEAR
    }
}
