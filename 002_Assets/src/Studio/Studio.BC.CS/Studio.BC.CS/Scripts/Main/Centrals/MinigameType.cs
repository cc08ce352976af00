/*
 * Minigame identifiers; the only member is mgtreasurewheel.
 */
namespace Studio.BC
{
    public enum MinigameType
    {
        mgtreasurewheel
    }
}
