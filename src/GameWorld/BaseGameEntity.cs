/*
 * Keeps the shared placement state for game objects: a position, a free world matrix, two rotation
 * angles and a rotation vector, a uniform scale beside a per-axis scale, a model array, a texture
 * and a destroyed flag. Subclasses override the per-frame Update hook, which also receives the
 * game's audio manager, to move themselves. Disposal drops references and nothing more. No code
 * here derives ObjectMatrix from Position, the rotations or the scales, so whoever renders an
 * entity must combine them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Seltano.GameWorld
{
    public abstract class BaseGameEntity : IDisposable
    {
        #region Fields

        private Vector3 position;

        private Matrix objectMatrix = Matrix.Identity;

        private float rotationXZ;

        private float rotationQY;

        private Vector3 rotationAmount;

        /// <summary>
        /// Starts as ten empty slots; the Model setter can swap in an array of any length, or null.
        /// </summary>
        private Model[] model = new Model[10];

        /// <summary>
        /// The uniform Scale and the per-axis Scaling both start at one and are stored
        /// independently, so changing one leaves the other as it was.
        /// </summary>
        private float scale = 1.0f;

        private Vector3 scaling = new Vector3(1.0f);

        /// <summary>
        /// Only a flag: setting it removes nothing from any list or game component by itself.
        /// </summary>
        private bool isDestroyed;

        Texture2D texture;

        #endregion

        #region Properties

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Matrix ObjectMatrix
        {
            get
            {
                return objectMatrix;
            }
            set
            {
                objectMatrix = value;
            }
        }
        public float RotationXZ
        {
            get
            {
                return rotationXZ;
            }
            set
            {
                if (this.rotationXZ != value)
                {
                    this.rotationXZ = value;
                }
            }
        }
        public float RotationQY
        {
            get
            {
                return rotationQY;
            }
            set
            {
                rotationQY = value;
            }
        }
        public Vector3 RotationAmount
        {
            get
            {
                return rotationAmount;
            }
            set
            {
                rotationAmount = value;
            }
        }
        public Model[] Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }
        public float Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
            }
        }
        public Vector3 Scaling
        {
            get
            {
                return scaling;
            }
            set
            {
                scaling = value;
            }
        }
        public bool ISDestroyed
        {
            get
            {
                return isDestroyed;
            }
            set
            {
                isDestroyed = value;
            }
        }
        public Texture2D Texture
        {
            get
            {
                return texture;
            }
            set
            {
                texture = value;
            }
        }
        #endregion Properties

        #region Virtual Methods

        /// <summary>
        /// Update position of objects each frame
        /// </summary>
        /// <param name="gameTime"></param>
        public virtual void Update(GameTime gameTime, Sounds.AudioManager audioManager)
        {
        }

        #endregion Virtual Methods

        #region Destructors

        /// <summary>
        /// Standard dispose pattern: runs the managed clean-up path, then tells the garbage
        /// collector to skip finalization, which only matters if a subclass declares a finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true this only drops this entity's references to the model array and the
        /// texture. It never calls Dispose on the Model or Texture2D objects, so they stay alive
        /// while anything else, such as a content manager, still refers to them. Subclasses that
        /// override this should call the base version to get that release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Model = null;
                model = null;
                Texture = null;
                texture = null;
            }
        }

        #endregion Destructors

    }
}
