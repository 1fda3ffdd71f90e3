/*
 * Loads the tent model once in the constructor and draws it by one of two paths, each given the
 * camera's view and projection. Draw uses the model's BasicEffects and a fixed placement, while
 * Draw2 hands a custom shader its matrices and one light per mesh. Update does no work, so the
 * tents change only through the draw calls.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.HelperClasses;
using Seltano.Sounds;
using Seltano.GameLogic;
namespace Seltano.GameBase.GameWorld
{
    /// <summary>
    /// This class loads and draws the tents model of the game world.
    /// </summary>
    public class Tents : GameComponent
    {
        #region Variables and Members

        /// <summary>
        /// Every Draw call overwrites this, so a value set through RenderMatrix lasts only until
        /// the next Draw.
        /// </summary>
        private Matrix renderMatrix = Matrix.CreateScale(1.0f, 1.0f, 1.0f);

        public Matrix RenderMatrix
        {
            get { return renderMatrix; }
            set { renderMatrix = value; }
        }
        private Model tent;
        protected SeltanoGame BGame; // Global reference of game for reference
        /// <summary>
        /// Absolute bone transforms, so each mesh is placed by its bone in model space before the
        /// world matrix applies.
        /// </summary>
        private Matrix[] transforms; // The models transforms for each mesh
        #endregion

        public Tents(Game game)
          : base(game)
        {
            // The model is loaded here, so the content manager must be usable when Tents is
            // created.
            tent = Game.Content.Load<Model>(AssetsPaths.GAMEWORLD_DIRECTORY + "Tents");
            transforms = new Matrix[tent.Bones.Count];
            tent.CopyAbsoluteBoneTransformsTo(transforms);
        }

        #region Initize, Load and Close

        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion

        public override void Update(GameTime gameTime)
        {
            
            base.Update(gameTime);
        }
        
        public void Draw(Matrix view, Matrix proj)
        {
            // Fixed placement: a scale of 1 leaves the size as is, then a turn of -110 degrees
            // about Y and a move to (90, -11.5, 50).
            renderMatrix = Matrix.CreateScale(1f) * Matrix.CreateRotationY(MathHelper.ToRadians(-110.0f)) * Matrix.CreateTranslation(90.0f, -11.5f, 50.0f);
            foreach (ModelMesh mesh in tent.Meshes) // Draw the tents
            {
                // Every effect on the model must be a BasicEffect, because the foreach cast throws
                // otherwise.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = transforms[mesh.ParentBone.Index] * renderMatrix;
                    effect.Projection = proj;
                    effect.View = view;
                    effect.EnableDefaultLighting();
                    effect.SpecularColor = Vector3.Zero;
                }
                mesh.Draw();
            }
        }

        public void Draw2(Matrix view, Matrix proj)
        {
            // Extract the transformation of the tent
            Matrix normalScale = Matrix.CreateScale(0.01f) * Matrix.CreateRotationY(MathHelper.ToRadians(90.0f));
            // Rebuilds the bone transforms on each call, replacing the array that Draw uses.
            transforms = new Matrix[tent.Bones.Count];
            tent.CopyAbsoluteBoneTransformsTo(transforms);

            Matrix transform = Matrix.Identity;

            // Evaluate each of the model mesh to gain fields to accuratley form proper 
            // combination to draw the tents with ease on-screen
            foreach (ModelMesh mesh in tent.Meshes)
            {
                // Shrinks the mesh to 1 percent and turns it 90 degrees about Y, with no
                // translation.
                transform = transforms[mesh.ParentBone.Index] * normalScale;
                #region Shader Effects
                foreach (Effect e in mesh.Effects)
                {
                    // Every named parameter must exist on each effect, or the indexer gives null
                    // and SetValue fails; worldIT, the inverse transpose, is the matrix used for
                    // normals.
                    e.Parameters["wvp"].SetValue(transform * view * proj);
                    e.Parameters["worldI"].SetValue(Matrix.Invert(transform));
                    e.Parameters["worldIT"].SetValue(Matrix.Transpose(Matrix.Invert(transform)));
                    e.Parameters["viewInv"].SetValue(Matrix.Invert(view));
                    e.Parameters["world"].SetValue(transform);
                    e.Parameters["Culling"].SetValue(0);
                    // sample light with texture effect
                    e.Parameters["light1Pos"].SetValue(new Vector3(1, 50, 2));
                    // The white color scaled by 3 gives (3, 3, 3, 3).
                    e.Parameters["light1Color"].SetValue(new Vector4(1,1,1,1) * (3));
                }
                #endregion
                mesh.Draw();
            }

        }
    }
}
