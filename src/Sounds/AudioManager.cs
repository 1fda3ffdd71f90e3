/*
 * The audio manager that game entities may be handed when they update; the game plays its sounds
 * through the static Sound class, so it holds nothing yet.
 */
namespace Seltano.Sounds
{
    public class AudioManager
    {
    }
}
