/*
 * Puzzle card kinds. NONE is 0 and the others follow as 1, 2 and 3.
 */
namespace Studio.BC
{
    public enum PuzzleCardType
    {
        NONE = 0,
        SAMI_DRAGON,
        CARD_NUM_RANKING_LIST_POWER,
        CARD_NUM_RANKING_LIST_CHIP_PAWN
    }
}
