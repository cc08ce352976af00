namespace Studio.BC
{
    public enum OneTwoThreeType
    {
        KEO = 1,
        BUA = 2,
        BAO = 3
    }
}
