/*
 * ChangeNickCard is 0, the value that ConsumableItemData's int SubType casts to.
 */
namespace Studio.BC
{
    public enum EnumItemSubType
    {
        ChangeNickCard
    }
}
