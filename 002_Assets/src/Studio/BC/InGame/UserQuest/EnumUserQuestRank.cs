/*
 * Quest rank codes: NONE 0, BRONZE 1, SILVER 2, GOLD 3.
 */
namespace Studio.BC
{
    public enum EnumUserQuestRank
    {
        NONE = 0,
        BRONZE = 1,
        SILVER = 2,
        GOLD = 3
    }
}
