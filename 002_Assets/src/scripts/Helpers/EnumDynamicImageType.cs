/*
 * Seven image kinds, avatar through quest, as one enumeration.
 */
namespace Studio.BC
{
    public enum EnumDynamicImageType
    {
        Avatar,
        Border,
        Gun,
        Wing,
        Fish,
        Skill,
        Quest
    }
}
