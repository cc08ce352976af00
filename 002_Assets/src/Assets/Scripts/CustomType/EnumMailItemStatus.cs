/*
 * Lists the states a mail letter moves through: new, read, received.
 */
namespace Studio.BC
{
    public enum EnumMailItemStatus
    {
        New,
        Read,
        Received
    }
}
