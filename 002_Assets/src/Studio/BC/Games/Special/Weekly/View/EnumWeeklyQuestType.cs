/*
 * Weekly quest type codes 1 to 6; EventMileStoneData keeps its quest_type as a plain int.
 */
namespace Studio.BC
{
    public enum EnumWeeklyQuestType
    {
        CATCH_FISH = 1,
        CATCH_FISH_AT = 2,
        CATCH_FISH_USE_GUN_SKILL = 3,
        CATCH_FISH_AT_LEVEL = 4,
        WIN_GOLD_IN_BC = 5,
        WIN_JACKPOT_COIN_IN_BC = 6
    }
}
