/*
 * Declares the server signal enum; it has no members declared.
 */
namespace Studio.BC
{
    public enum EnumServerSignal
    {
        
    }
}
