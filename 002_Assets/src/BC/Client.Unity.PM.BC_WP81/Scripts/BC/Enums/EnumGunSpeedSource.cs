/*
 * Single-member enumeration of gun speed sources; GUN is also its default value.
 */
namespace Studio.BC
{
    public enum EnumGunSpeedSource
    {
        GUN
    }
}
