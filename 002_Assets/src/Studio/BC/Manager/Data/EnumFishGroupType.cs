/*
 * Values run from 0 to 5 in declaration order; FishWikiData casts its int GroupType to them.
 */
namespace Studio.BC
{
    public enum EnumFishGroupType
    {
        Normal,
        BlackHole,
        Bomb,
        King,
        Lighting,
        Wheel
    }
}
