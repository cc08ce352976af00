/*
 * Join states; a state's name builds the join button's localization key.
 */
namespace Studio.BC
{
    public enum EnumTournamentJoinType
    {
        Joined
    }
}
