/*
 * skill_item is the single member, with underlying value 0.
 */
namespace Studio.BC
{
    public enum EnumShopItemType
    {
        skill_item
    }
}
