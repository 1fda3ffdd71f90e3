/*
 * The water of the healing pool and the gameplay camera that orbits it. CameraAngle is the
 * camera's turn about the pool in degrees (PoolArea turns the cursor moves by it); the player
 * turns it with the right thumbstick or the triggers (keys A and D). Draw renders the scene three
 * times through the delegates it is given: into a refraction target through the main view, into a
 * reflection target through the view mirrored in the water plane, then the main view into the
 * render target that was bound when Draw was called, over which it draws the water: a translucent
 * quad just under the grid, covering the pool, drawn with Effects/Water.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.HelperClasses;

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

        /// <summary>
        /// The water plane: below the grid's tiles (y -0.1, see PoolArea and Map) and above the
        /// pool's floor (y -2, Pool.shape at scale 0.01), so the tiles stay on top.
        /// </summary>
        protected float waterHeight = -0.6f;
        /// <summary>
        /// Centre and half size of the water quad: the 10x10 grid spans x -14..14, z -14.25..13.75
        /// inside the 40x40 pool floor; the water reaches a little past the grid.
        /// </summary>
        protected Vector2 waterCenter = new Vector2(0.0f, -0.25f);
        protected float waterHalfSize = 16.0f;

        Effect waterEffect;
        RenderTarget2D refractionTarget;
        RenderTarget2D reflectionTarget;
        VertexPosition[] waterQuad;
        float time;

        public PoolWater(Game game, SeltanoGame seltanoGame)
            : base(game)
        {
            BGame = seltanoGame;
            CameraAngle = 0;
        }

        /// <summary>
        /// Loads the water effect and makes the two half-size scene targets and the water quad.
        /// </summary>
        protected override void LoadContent()
        {
            waterEffect = Game.Content.Load<Effect>(AssetsPaths.EFFECTS_DIRECTORY + "Water");
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            refractionTarget = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 2, pp.BackBufferHeight / 2,
                                                  false, SurfaceFormat.Color, DepthFormat.Depth24);
            reflectionTarget = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 2, pp.BackBufferHeight / 2,
                                                  false, SurfaceFormat.Color, DepthFormat.Depth24);
            float x0 = waterCenter.X - waterHalfSize, x1 = waterCenter.X + waterHalfSize;
            float z0 = waterCenter.Y - waterHalfSize, z1 = waterCenter.Y + waterHalfSize;
            waterQuad = new VertexPosition[]
            {
                new VertexPosition(new Vector3(x0, waterHeight, z0)), new VertexPosition(new Vector3(x1, waterHeight, z0)),
                new VertexPosition(new Vector3(x0, waterHeight, z1)), new VertexPosition(new Vector3(x1, waterHeight, z1)),
            };
        }

        protected override void UnloadContent()
        {
            refractionTarget?.Dispose();
            reflectionTarget?.Dispose();
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            time += elapsed;
            // Kept within (-360, 360), the range PoolArea's sectors are written for.
            CameraAngle = (CameraAngle + input.CameraTurn * 90.0f * elapsed) % 360.0f;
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
            projection = GetProjection();
        }

        /// <summary>
        /// The projection of every pass: the back buffer's aspect, whatever target is bound.
        /// </summary>
        Matrix GetProjection()
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            return Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                (float)pp.BackBufferWidth / pp.BackBufferHeight, 1.0f, 1000.0f);
        }

        /// <summary>
        /// The view of the camera mirrored in the water plane, which renders the reflection. The
        /// callers draw it with the main projection and no clip plane, so what lies under the water
        /// (the pool floor, seen from below) would hide the reflection: the view also carries the
        /// change that moves the projection's near plane onto the water plane (oblique near-plane
        /// clipping), view * projection being mirroredView * obliqueProjection.
        /// </summary>
        public Matrix GetMatrices2()
        {
            Vector3 position = GetCameraPosition();
            position.Y = 2 * waterHeight - position.Y;
            Vector3 target = cameraTarget;
            target.Y = 2 * waterHeight - target.Y;
            Matrix view = Matrix.CreateLookAt(position, target, Vector3.Up);

            // The water plane (keeping y > waterHeight) in view space, and the far corner of the
            // view frustum on its side; the near plane becomes the water plane and the far plane
            // passes through that corner.
            Matrix projection = GetProjection();
            Matrix inverseProjection = Matrix.Invert(projection);
            Vector4 plane = Vector4.Transform(new Vector4(0, 1, 0, -waterHeight), Matrix.Transpose(Matrix.Invert(view)));
            Vector4 corner = Vector4.Transform(new Vector4(Math.Sign(plane.X), Math.Sign(plane.Y), 1, 1), inverseProjection);
            Vector4 wColumn = new Vector4(projection.M14, projection.M24, projection.M34, projection.M44);
            plane *= Vector4.Dot(wColumn, corner) / Vector4.Dot(plane, corner);
            Matrix oblique = projection;
            oblique.M13 = plane.X; oblique.M23 = plane.Y; oblique.M33 = plane.Z; oblique.M43 = plane.W;
            return view * oblique * inverseProjection;
        }

        /// <summary>
        /// Renders the refraction and the reflection into their targets, then the main scene into
        /// the render target bound on entry (the bloom's scene target, or the back buffer), and the
        /// water over it. Leaves the device's blend, depth, rasterizer and first sampler states at
        /// the 3D defaults.
        /// </summary>
        public void Draw(SeltanoGame.RenderHandler refractionScene, SeltanoGame.RenderHandler reflectionScene,
                         SeltanoGame.RenderHandler mainScene)
        {
            GraphicsDevice device = GraphicsDevice;
            RenderTargetBinding[] previousTargets = device.GetRenderTargets();

            device.SetRenderTarget(refractionTarget);
            device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Gray, 1.0f, 0);
            refractionScene();

            device.SetRenderTarget(reflectionTarget);
            device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Gray, 1.0f, 0);
            reflectionScene();

            device.SetRenderTargets(previousTargets);
            mainScene();

            Matrix view, projection;
            GetMatrices(out view, out projection);
            waterEffect.Parameters["WorldViewProj"].SetValue(view * projection);
            waterEffect.Parameters["ReflectionViewProj"].SetValue(GetMatrices2() * projection);
            waterEffect.Parameters["CameraPosition"].SetValue(GetCameraPosition());
            waterEffect.Parameters["Time"].SetValue(time);
            waterEffect.Parameters["ReflectionMap"].SetValue(reflectionTarget);
            waterEffect.Parameters["RefractionMap"].SetValue(refractionTarget);

            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;
            device.SamplerStates[0] = SamplerState.LinearClamp;
            device.SamplerStates[1] = SamplerState.LinearClamp;
            foreach (EffectPass pass in waterEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, waterQuad, 0, 2);
            }

            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            device.SamplerStates[0] = SamplerState.LinearWrap;
            device.SamplerStates[1] = SamplerState.LinearWrap;
            // Unbind the targets, which the next frame renders into again.
            device.Textures[0] = null;
            device.Textures[1] = null;
        }
    }
}
