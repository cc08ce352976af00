/*
 * Lists the actions a friend row's buttons can ask BCFriendView to run.
 */
namespace Studio.BC
{
    public enum EnumFriendAction
    {
        AcceptRequest,
        SendRequest,
        DenyRequest,
        ReceiveGift,
        SendGift,
        UnFriend
    }
}
