namespace Studio.BC
{
    public partial class BCNotifyData
    {
    }
}
