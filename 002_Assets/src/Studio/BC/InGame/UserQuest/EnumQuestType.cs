/*
 * Quest kinds, valued 0 to 3 in declaration order.
 */
namespace Studio.BC
{
    public enum EnumQuestType
    {
        GIMMICK_BREAK,
        WEAPON_UPGRADE,
        CONNECT,
        EQUIP
    }
}
