/*
 * Declares the server status enum; it has no members declared.
 */
namespace Studio.BC
{
    public enum EnumServerStatus
    {
        
    }
}
