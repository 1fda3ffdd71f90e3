/*
 * The game-over banner's states: 0 shows the plain game-over banner, NEWHIGH the new-high-score
 * one.
 */
namespace Seltano
{
    public enum GameOverStates
    {
        GAMEOVER = 0,
        NEWHIGH = 1
    }
}
