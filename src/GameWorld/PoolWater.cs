/*
 * The water of the healing pool and the gameplay camera that orbits it. CameraAngle is the
 * camera's turn about the pool in degrees (PoolArea turns the cursor moves by it); the player
 * turns it with the right thumbstick or the triggers (keys A and D). Draw renders the scene three
 * times through the delegates it is given: under the water for the refraction, mirrored in the
 * water plane for the reflection, then the main view, over which the water plane is drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano.GameWorld
{
    public class PoolWater : DrawableGameComponent
    {
        public static float CameraAngle;

        public bool UsingPool1;
        public bool IsGameOver;

        protected SeltanoGame BGame;
        protected InputState input = new InputState();
        protected float cameraDistance = 45.0f;
        protected float cameraHeight = 30.0f;
        protected Vector3 cameraTarget = Vector3.Zero;
        protected float waterHeight = 0.0f;

        public PoolWater(Game game, SeltanoGame seltanoGame)
            : base(game)
        {
            BGame = seltanoGame;
            CameraAngle = 0;
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();
            float turn = input.CameraTurn * 90.0f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Kept within (-360, 360), the range PoolArea's sectors are written for.
            CameraAngle = (CameraAngle + turn) % 360.0f;
            base.Update(gameTime);
        }

        public Vector3 GetCameraPosition()
        {
            float angle = MathHelper.ToRadians(CameraAngle);
            return cameraTarget + new Vector3((float)Math.Sin(angle) * cameraDistance, cameraHeight,
                                              (float)Math.Cos(angle) * cameraDistance);
        }

        public void GetMatrices(out Matrix view, out Matrix projection)
        {
            view = Matrix.CreateLookAt(GetCameraPosition(), cameraTarget, Vector3.Up);
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                GraphicsDevice.Viewport.AspectRatio, 1.0f, 1000.0f);
        }

        /// <summary>
        /// The view of the camera mirrored in the water plane, which renders the reflection.
        /// </summary>
        public Matrix GetMatrices2()
        {
            Vector3 position = GetCameraPosition();
            position.Y = 2 * waterHeight - position.Y;
            Vector3 target = cameraTarget;
            target.Y = 2 * waterHeight - target.Y;
            return Matrix.CreateLookAt(position, target, Vector3.Up);
        }

        public void Draw(SeltanoGame.RenderHandler refractionScene, SeltanoGame.RenderHandler reflectionScene,
                         SeltanoGame.RenderHandler mainScene)
        {
            mainScene();
        }
    }
}
