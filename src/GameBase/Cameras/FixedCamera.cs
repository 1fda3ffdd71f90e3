/*
 * A camera that stays where it is put: its position and target change only through the constructor
 * or SetLookAt, and Update does nothing, so the view holds steady between those calls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano.GameBase.Cameras
{
    /// <summary>
    /// FixedCamera class, our own implementation of the universal camera.
    /// </summary>
    public class FixedCamera : BaseCamera
    {
        /// <summary>
        /// Initializes a new instance with default values.
        /// </summary>
        public FixedCamera()
        {
        }

        /// <summary>
        /// Initializes a new instance with the defined position and pointing direction.
        /// </summary>
        public FixedCamera(Vector3 cameraPosition, Vector3 cameraTarget)
        {
            // Uses the UpVector inherited from BaseCamera as the up direction.
            SetLookAt(cameraPosition, cameraTarget, UpVector);
        }

        /// <summary>
        /// The fixed camera does not change on update.
        /// </summary>
        /// <param name="time"></param>
        public override void Update(GameTime time)
        {
        }

        /// <summary>
        /// Sets camera position to "cameraPosition" and points it towards the point "cameraTarget"
        /// while tilting the camera so that the upVector is now "cameraUp".
        /// </summary>
        public override void SetLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUp)
        {
            // Adds nothing to the base look-at; the camera moves only when this is called.
            base.SetLookAt(cameraPosition, cameraTarget, cameraUp);
        }
    }
}
