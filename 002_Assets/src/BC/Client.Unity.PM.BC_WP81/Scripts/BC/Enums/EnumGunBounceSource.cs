/*
 * Single-member enumeration of gun bounce sources; GUN is also its default value.
 */
namespace Studio.BC
{
    public enum EnumGunBounceSource
    {
        GUN
    }
}
