/*
 * Milestone status codes: 0 None, 1 Active, 2 Received.
 */
namespace Studio.BC
{
    public enum EnumMilestoneStatus
    {
        None = 0,
        Active = 1,
        Received = 2
    }
}
