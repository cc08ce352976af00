namespace Studio.BC
{
    public enum OneTwoThreeResultType
    {
        THANG = 1,
        THUA = 2,
        HOA = 3
    }
}
