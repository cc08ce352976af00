/*
 * Enumeration of the game's states, from LOBBY (zero, the default) through MINIGAME.
 */
namespace Studio.BC
{
    public enum GAME_STATE
    {
        LOBBY,
        BATTLE,
        CHALLENGE,
        TOURNAMENT,
        PK,
        DEMO,
        MINIGAME
    }
}
