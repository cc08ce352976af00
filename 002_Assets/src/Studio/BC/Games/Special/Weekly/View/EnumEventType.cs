/*
 * Event type codes as read from the server's "type" field.
 */
namespace Studio.BC
{
    public enum EnumEventType
    {
        Tutorial = 0,
        WofReceiveGift = 1,
        Weekly = 31
    }
}
