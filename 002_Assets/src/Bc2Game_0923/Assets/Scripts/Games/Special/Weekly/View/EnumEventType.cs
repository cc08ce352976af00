namespace Studio.BC
{
    public enum EnumEventType
    {
        WofReceiveGift
    }
}
