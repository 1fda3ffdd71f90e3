using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.GameBase.Cameras;
using Seltano.HelperClasses;

namespace Seltano.GameBase.GameWorld
{
    public class NewSeltano3 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Model testPool;

        GameItem buildingLocation;

        public GameItem BuildingLocation { get { return buildingLocation; } }

        FixedCamera Camera;

        Matrix poolSideRenderMatrix = Matrix.CreateScale(1f, 1f, 1f);


        public Matrix PoolSideRenderMatrix
        {
            get { return poolSideRenderMatrix; }
            set { poolSideRenderMatrix = value; }
        }

        public NewSeltano3(Game game)
            : base(game)
        {
            testPool = game.Content.Load<Model>(AssetsPaths.GAMEWORLD_DIRECTORY + "Seltano03");
            transform = new Matrix[testPool.Bones.Count];
            testPool.CopyAbsoluteBoneTransformsTo(transform);
            Camera = game.Services.GetService(typeof(FixedCamera)) as FixedCamera;
            buildingLocation = new GameItem();
            buildingLocation.Position = Vector3.Zero;
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        float rotationY = 0f;
        float rotationY2 = 0f;
        Effect myEffect;
        Effect angelEffect;
        Tents tent;

        Matrix[] transform;
        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            rotationY2 += (float)gameTime.ElapsedGameTime.TotalSeconds * 9f;

            base.Update(gameTime);
        }

        /// <summary>
        /// Allows the game component to draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public void DrawBuilding(Matrix view, Matrix proj, float elapsed)
        {

            Matrix rotation = Matrix.CreateScale(0.01f, 0.01f, 0.01f) * Matrix.CreateRotationY(MathHelper.ToRadians(90));

            // Look up the bone transform matrices.
            transform = new Matrix[testPool.Bones.Count];
            testPool.CopyAbsoluteBoneTransformsTo(transform);

            Matrix world;

            // Draw the model.
            foreach (ModelMesh mesh in testPool.Meshes)
            {
                world = transform[mesh.ParentBone.Index] * rotation;

                foreach (Effect effect in mesh.Effects)
                {
                    effect.Parameters["wvp"].SetValue(world * view * proj);
                    effect.Parameters["worldI"].SetValue(Matrix.Invert(world));
                    effect.Parameters["worldIT"].SetValue(Matrix.Transpose(Matrix.Invert(world)));
                    effect.Parameters["viewInv"].SetValue(Matrix.Invert(view));
                    effect.Parameters["world"].SetValue(world);
                    effect.Parameters["Culling"].SetValue(1);
                    effect.Parameters["light1Pos"].SetValue(new Vector3(1, 50, 2));
                    effect.Parameters["light1Color"].SetValue(new Vector4(1, 1, 1, 1) * 2);
                }

                mesh.Draw();

            }
        }
    }
}
