/*
 * Abstract base for light types that holds only a color as a Vector3, set through the constructor
 * or the Color property; the parameterless constructor leaves it at Vector3.Zero.
 */
using Microsoft.Xna.Framework;

namespace Seltano.GameBase.Lights
{
    /// <summary>
    /// Base class for lights defining all the properties common across all light types.
    /// </summary>
    public abstract class BaseLight
    {
        Vector3 color;

        public Vector3 Color
        {
            get { return color; }
            set { color = value; }
        }

        public BaseLight()
        {
        }

        public BaseLight(Vector3 color)
        {
            this.color = color;
        }
    }
}
