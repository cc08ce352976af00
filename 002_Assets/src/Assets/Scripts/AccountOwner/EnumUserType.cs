/*
 * Lists the kinds of login an account can use.
 */
namespace Studio.BC
{
    public enum EnumUserType
    {
        Normal,
        Facebook,
        Trial
    }
}
