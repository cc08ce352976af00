/*
 * Path kinds; each BCFishPath init method sets one of them.
 */
namespace Studio.BC
{
    public enum PATH_KIND
    {
        NORMAL,
        PARADE_FISH,
        BOSS
    }
}
