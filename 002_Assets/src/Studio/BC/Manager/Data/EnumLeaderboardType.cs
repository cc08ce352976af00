/*
 * Level is the single member, with underlying value 0.
 */
namespace Studio.BC
{
    public enum EnumLeaderboardType
    {
        Level
    }
}
