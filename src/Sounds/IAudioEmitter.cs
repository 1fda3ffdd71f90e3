using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Seltano.Sounds
{
    /// <summary>
    /// Describes a 3d object or position that can
    /// create sound.
    /// </summary>
    public interface IAudioEmitter
    {
        /// <summary>
        /// Gets the world space position of the object.
        /// </summary>
        Vector3 Position { get; }

        /// <summary>
        /// Gets the normalized direction vector the object is facing.
        /// </summary>
        Vector3 Forward { get; }

        /// <summary>
        /// Gets the normalized vector pointing up out of the object.
        /// </summary>
        Vector3 Up { get ; }

        /// <summary>
        /// Gets the world space velocity of the emitter.
        /// </summary>
        Vector3 Velocity { get; }
    }
}
