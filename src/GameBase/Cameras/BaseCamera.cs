/*
 * The camera base: it keeps a position, a look direction and an up vector, and builds the view
 * matrix from them in SetLookAt. View, Projection and Position can also be set directly, as the
 * gameplay screens do with the water's camera. The projection starts as a 45-degree perspective
 * over the 1280x720 screen.
 */
using Microsoft.Xna.Framework;

namespace Seltano.GameBase.Cameras
{
    public abstract class BaseCamera
    {
        private Vector3 upVector = Vector3.Up;
        private Vector3 directionVector = Vector3.Forward;

        public Vector3 Position { get; set; }

        public Matrix View { get; set; }

        public Matrix Projection { get; set; }

        public Vector3 UpVector
        {
            get { return upVector; }
        }

        public Vector3 DirectionVector
        {
            get { return directionVector; }
        }

        protected BaseCamera()
        {
            View = Matrix.Identity;
            Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                (float)SeltanoGame.ScreenWidth / SeltanoGame.ScreenHeight, 1.0f, 10000.0f);
        }

        public virtual void Update(GameTime time)
        {
        }

        /// <summary>
        /// Moves the camera to cameraPosition, looking at cameraTarget with cameraUp as its up.
        /// </summary>
        public virtual void SetLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUp)
        {
            Position = cameraPosition;
            upVector = cameraUp;
            directionVector = Vector3.Normalize(cameraTarget - cameraPosition);
            View = Matrix.CreateLookAt(cameraPosition, cameraTarget, cameraUp);
        }
    }
}
