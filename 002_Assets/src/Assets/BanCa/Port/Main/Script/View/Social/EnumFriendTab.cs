/*
 * Lists the three friends popup tabs: friends, requests received, recommended players.
 */
namespace Studio.BC
{
    public enum EnumFriendTab
    {
        Friends,
        Requests,
        Recommends
    }
}
