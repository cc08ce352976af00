/*
 * Declares the mail item type enum; it has no members yet.
 */
namespace Studio.BC
{
    public enum EnumMailItemType
    {
        
    }
}
