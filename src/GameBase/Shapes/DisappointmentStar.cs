/*
 * Draws a tiny spinning star model twice above a Man2 owner, as a game component that is updated
 * each frame but drawn only when its Draw method is called directly. The constructor loads the
 * model and fetches the FixedCamera from the game services. Update advances the rotation angles
 * and recomputes the target point from the owner's World matrix, so manOwner must be set before
 * the first Update. UnLoad and Dispose drop the model, camera and owner references.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Seltano.GameBase.Shapes
{
    public class DisappointmentStar: GameComponent
    {
        /// <summary>
        /// Owner whose World matrix places the star; it is public so the creator can assign it.
        /// </summary>
        public Seltano.GameLogic.Man2 manOwner;

        Model starModel;
        Matrix[] transform;
        Matrix worlds;
        Vector3 targetLocation;

        Seltano.GameBase.Cameras.FixedCamera Camera;

        float elapsedTime = 0;
        /// <summary>
        /// Angles are in degrees: rotX starts at 90, rotX and rotZ both grow by 2000 degrees a
        /// second, and rotY stays 0.
        /// </summary>
        float rotX = 90;
        float rotY = 0;
        float rotZ = 0;

        public DisappointmentStar(Game game)
            : base(game)
        {
            starModel = Game.Content.Load<Model>(HelperClasses.AssetsPaths.MODELS_DIRECTORY + "star");
            // The as cast yields null when no FixedCamera service is registered, and Draw reads
            // Camera.View, so the service must exist.
            Camera = Game.Services.GetService(typeof(Seltano.GameBase.Cameras.FixedCamera)) as Seltano.GameBase.Cameras.FixedCamera;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void UnLoad()
        {
            starModel = null;
            Camera = null;
            manOwner = null;
        }

        protected override void Dispose(bool disposing)
        {
            starModel = null;
            Camera = null;
            manOwner = null;
            base.Dispose(disposing);
        }

        public override void Update(GameTime gameTime)
        {
            // Frame time in seconds; at 1/60 s each angle grows by about 33.3 degrees a frame.
            elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            rotX += elapsedTime * 2000;
            rotZ += elapsedTime * 2000;

            GetTargetLocation2();
            base.Update(gameTime);
        }

        private void GetTargetLocation()
        {
        }


        private void GetTargetLocation2()
        {
            // The point (0, 8, 0) and the owner's World matrix go to the conversion helper, and
            // the result is where both stars are drawn.
            targetLocation = HelperClasses.ExtraFunctions.ConvertFromObjectSpaceToWorldSpace(new Vector3(0, 8, 0),
                                                                                      manOwner.World);
        }

        private void DrawStars(Matrix world)
        {
            // Absolute bone transforms place each mesh relative to the model root before the
            // per-draw world matrix is applied.
            transform = new Matrix[starModel.Bones.Count];
            starModel.CopyAbsoluteBoneTransformsTo(transform);

            Matrix modelTransform = Matrix.Identity;

            foreach (ModelMesh mesh in starModel.Meshes)
            {
                modelTransform = transform[mesh.ParentBone.Index] *  world;

                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.View = Camera.View;
                    effect.Projection = Camera.Projection;
                    effect.World = modelTransform;


                }
                mesh.Draw();
            }
        }

        public void Draw()
        {
            // Scales by 0.0003 first, then rotates with rotZ on all three axes, then moves to
            // targetLocation.
            worlds = Matrix.CreateScale(0.0003f) 
                          * Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(rotZ), MathHelper.ToRadians(rotZ), MathHelper.ToRadians(rotZ))
                          *  Matrix.CreateTranslation(targetLocation);
            
            DrawStars(worlds);

            // The second copy uses rotX with 90 extra degrees of roll, and rotX starts 90 ahead of
            // rotZ, so the two stars spin at the same rate but at different orientations.
            worlds = Matrix.CreateScale(0.0003f)
                        * Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(rotX), MathHelper.ToRadians(rotX), MathHelper.ToRadians(rotX + 90))
                        * Matrix.CreateTranslation(targetLocation);
            
            DrawStars(worlds);
        }
    }
}
