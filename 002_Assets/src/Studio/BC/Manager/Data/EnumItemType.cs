/*
 * None is 0, through to ResourcesCharm at 9; stored ints are cast to these members, so their order
 * matters.
 */
namespace Studio.BC
{
    public enum EnumItemType
    {
        None,
        SkillItem,
        Consumable,
        QuestItem,
        Card,
        ResourcesGold,
        ResourcesGem,
        ResourcesTicket,
        ResourcesMedal,
        ResourcesCharm
    }
}
