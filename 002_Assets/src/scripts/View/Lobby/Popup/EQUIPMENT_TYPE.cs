/*
 * Numbers the two equipment kinds: gun is 1 and wing is 2.
 */
namespace Studio.BC
{
    public enum EQUIPMENT_TYPE
    {
        GUN = 1,
        WING = 2
    }
}
