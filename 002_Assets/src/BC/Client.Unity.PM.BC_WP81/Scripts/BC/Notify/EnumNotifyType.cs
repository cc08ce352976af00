namespace Studio.BC
{
    public enum EnumNotifyType
    {
    }
}
