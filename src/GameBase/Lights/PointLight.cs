/*
 * Point light that adds a Position to the inherited color; both default to Vector3.Zero with the
 * parameterless constructor.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano.GameBase.Lights
{
    /// <summary>
    /// Point Lights are lights which emanate from a single point in
    /// all the directions.
    /// </summary>
    public class PointLight : BaseLight
    {
        Vector3 position;

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public PointLight()
        {
        }

        public PointLight(Vector3 position, Vector3 color)
            : base(color)
        {
            this.position = position;
        }

        /// <summary>
        /// A shared black light at (1, 1, 1) with all color channels zero; because it is one
        /// object, setting its Position or Color changes it for every holder.
        /// </summary>
        public static PointLight NoLight = new PointLight(Vector3.One, Vector3.Zero);
    }
}
