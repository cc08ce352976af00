/*
 * Lists the battle notices that kick the user or close the app.
 */
namespace Studio.BC
{
    public enum EnumBattleNotify
    {
        KickUser,
        KillApp
    }
}
