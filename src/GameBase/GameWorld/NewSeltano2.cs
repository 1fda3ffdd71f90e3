/*
 * Loads the "Seltano02" building model, keeps a GameItem at the origin as the reference point for
 * distance checks, and creates and registers a Tents component. The component's own Draw does
 * nothing beyond the base, so another part of the game must call DrawBuilding with the current
 * view and projection. That method scales and turns each mesh, feeds a custom lighting shader
 * through named parameters, then draws the tents with the same matrices.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.GameBase.Cameras;
using Seltano.HelperClasses;


namespace Seltano.GameBase.GameWorld
{
    public class NewSeltano2 : DrawableGameComponent
    {
        Model testPool;

        //This is used as building location
        private GameItem buildingLocation = null;

        private Matrix poolSideRenderMatrix = Matrix.CreateScale(1f);

        public GameItem BuildingLocation { get { return this.buildingLocation; } }
        public Matrix PoolSideRenderMatrix { get { return this.poolSideRenderMatrix; } set { this.poolSideRenderMatrix = value; } }


        FixedCamera Camera = null;

        /// <summary>
        /// Loads content inside the constructor, so Game.Content must be usable before this
        /// component is built.
        /// </summary>
        public NewSeltano2(Game game) : base(game)
        {
            testPool = Game.Content.Load<Model>(AssetsPaths.GAMEWORLD_DIRECTORY + "Seltano02");
            transform = new Matrix[testPool.Bones.Count];
            testPool.CopyAbsoluteBoneTransformsTo(transform);

            // The "as" cast leaves Camera null if no FixedCamera service has been registered.
            this.Camera = Game.Services.GetService(typeof(FixedCamera)) as FixedCamera;

            buildingLocation = new GameItem();
            //Initialize the pool position that we want to measure the distance from
            buildingLocation.Position = Vector3.Zero;

            tent = new Tents(game);
            // Adding the tents to Game.Components gives them their own update and draw calls from
            // the game loop, apart from the Draw2 call made in DrawBuilding.
            this.Game.Components.Add(tent);

        }
        public override void Initialize()
        {
            base.Initialize();
        }

        float rotationY = 0f;
        float rotationY2 = 0;


        public override void Update(GameTime gameTime)
        {
            // Grows by 9 for each second of elapsed game time; a 0.5 s frame adds 4.5.
            rotationY2 += (float)gameTime.ElapsedGameTime.TotalSeconds * 9f;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public void DrawBuilding(Matrix view, Matrix proj, float elapsed)
        {
            // Shrinks the model 100 times on every axis, then turns it 90 degrees about Y. Because
            // it is multiplied after the bone transform, the scale and turn apply in model space
            // around the origin.
            Matrix normalScale = Matrix.CreateScale(0.01f, 0.01f, 0.01f) *
                Matrix.CreateRotationY(MathHelper.ToRadians(90));

            // The absolute bone transforms are copied afresh on every draw, so bone changes made
            // elsewhere show up on the next frame.
            transform = new Matrix[testPool.Bones.Count];
            testPool.CopyAbsoluteBoneTransformsTo(transform);
            Matrix worldPos = Matrix.Identity;

            foreach (ModelMesh mesh in testPool.Meshes)
            {
                worldPos = transform[mesh.ParentBone.Index] * normalScale;
                foreach (Effect effect in mesh.Effects)
                {
                    // Every mesh effect must be the custom shader that exposes these exact
                    // parameter names; a stock BasicEffect has none of them.
                    effect.Parameters["wvp"].SetValue(worldPos * view * proj);
                    effect.Parameters["worldI"].SetValue(Matrix.Invert(worldPos));

                    // The inverse transpose keeps normals correct under the world matrix; with the
                    // 0.01 scale here it also undoes that shrink for lighting.
                    effect.Parameters["worldIT"].SetValue(Matrix.Transpose(Matrix.Invert(worldPos)));
                    effect.Parameters["viewInv"].SetValue(Matrix.Invert(view));
                    effect.Parameters["world"].SetValue(worldPos);
                    effect.Parameters["Culling"].SetValue(1);
                    // A single fixed white light at (1, 50, 2), with its colour multiplied by 3 so
                    // the shader can push brightness above 1.
                    effect.Parameters["light1Pos"].SetValue(
                        new Vector3(1, 50, 2));
                    effect.Parameters["light1Color"].SetValue(
                          new Vector4(1, 1, 1, 1) * 3);
                }
                mesh.Draw();
            }
            // Drawn after the building, using the same view and projection.
            tent.Draw2(view, proj);
        }


        Matrix[] transform;
        Effect myEffect = null;
        Effect angelEffect = null;
        Tents tent = null;

    }
}
