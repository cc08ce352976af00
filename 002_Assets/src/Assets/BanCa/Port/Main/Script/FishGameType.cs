/*
 * Names the fish game types; ONE_TWO_THREE is the only value declared.
 */
namespace Studio.BC
{
    public enum FishGameType
    {
        ONE_TWO_THREE
    }
}
