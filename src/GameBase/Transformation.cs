/*
 * Holds a position, a rotation in degrees and a scale, and builds a world matrix from them only
 * when it is read after a change. Each setter marks the cached matrix as stale. The Matrix getter
 * rebuilds it once and clears the flag, so repeated reads cost nothing extra.
 */
using Microsoft.Xna.Framework;

namespace Seltano.GameBase
{
    public class Transformation
    {
        private Vector3 translate;
        private Vector3 rotate;
        private Vector3 scale;

        private bool needUpdate;

        private Matrix matrix;

        public Vector3 Translate
        {
            get { return translate; }
            set
            {
                translate = value;
                needUpdate = true;
            }
        }

        public Vector3 Rotate
        {
            get { return rotate; }
            set
            {
                rotate = value;
                needUpdate = true;
            }
        }

        public Vector3 Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                needUpdate = true;
            }
        }

        public Matrix Matrix
        {
            get
            {
                if (needUpdate)
                {
                    // XNA uses row vectors, so the scale applies first, then the rotations about
                    // Y, X and Z in that order, then the translation. For example, Rotate (0, 90,
                    // 0) turns the object a quarter turn about Y before it is moved.
                    matrix = Matrix.CreateScale(scale) *
                             Matrix.CreateRotationY(MathHelper.ToRadians(rotate.Y)) *
                             Matrix.CreateRotationX(MathHelper.ToRadians(rotate.X)) *
                             Matrix.CreateRotationZ(MathHelper.ToRadians(rotate.Z)) *
                             Matrix.CreateTranslation(translate);
                    needUpdate = false;
                }

                return matrix;
            }
        }

        public Transformation()
            : this(Vector3.Zero, Vector3.Zero, Vector3.One)
        {
            // Zero translation and rotation with a unit scale give the identity matrix, so the
            // cache is marked as current instead of being rebuilt.
            matrix = Matrix.Identity;
            needUpdate = false;
        }
        public Transformation(Vector3 translate, Vector3 rotate, Vector3 scale)
        {
            this.translate = translate;
            this.rotate = rotate;
            this.scale = scale;
            needUpdate = true;
            matrix = Matrix.Identity;
        }
    }
}
