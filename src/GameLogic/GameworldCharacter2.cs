/*
 * The base of the game's characters, the men and the angels. Load takes the character's model,
 * Locate places it with a position, a yaw in degrees and a scale, and Update moves it by its
 * linear velocity. It draws with the view and projection of the game's FixedCamera service.
 * SetAnimation records the clip to play, its speed and whether it loops or holds its last frame;
 * the animation time runs on in Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.GameBase.Cameras;
using Seltano.HelperClasses;

namespace Seltano.GameLogic
{
    public class GameworldCharacter2 : DrawableGameComponent
    {
        private Model model;
        private Matrix[] boneTransforms;
        private FixedCamera camera;

        private Vector3 position;
        private float yaw;
        private float scale = 1.0f;
        private Matrix world = Matrix.Identity;

        private int animationClip;
        private float animationSpeed = 1.0f;
        private bool animationLoop;
        private float animationTime;

        public Vector3 LinearVelocity;

        public Matrix World
        {
            get { return world; }
        }

        public GameworldCharacter2(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Loads the model named under the models folder.
        /// </summary>
        protected void Load(string modelFileName)
        {
            model = Game.Content.Load<Model>(AssetsPaths.MODELS_DIRECTORY + modelFileName);
            boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);
            camera = Game.Services.GetService(typeof(FixedCamera)) as FixedCamera;
        }

        /// <summary>
        /// Plays the clip numbered animationNumber, from its beginning when it is a new clip.
        /// </summary>
        public void SetAnimation(int animationNumber, float speed, bool enableLoop, bool waitFinish)
        {
            if (animationClip != animationNumber)
                animationTime = 0;
            animationClip = animationNumber;
            animationSpeed = speed;
            animationLoop = enableLoop;
        }

        /// <summary>
        /// Places the character at position, turned yawDegrees about the up axis, at the scale given.
        /// </summary>
        public void Locate(Vector3 position, float yawDegrees, float scale)
        {
            this.position = position;
            this.yaw = MathHelper.ToRadians(yawDegrees);
            this.scale = scale;
            UpdateWorld();
        }

        private void UpdateWorld()
        {
            world = Matrix.CreateScale(scale) * Matrix.CreateRotationY(yaw) * Matrix.CreateTranslation(position);
        }

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            position += LinearVelocity * dt;
            UpdateWorld();

            // A clip's time runs from 0 to 1; a looping clip starts again, another holds its end.
            animationTime += dt * animationSpeed;
            if (animationTime >= 1.0f)
                animationTime = animationLoop ? animationTime % 1.0f : 1.0f;

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = boneTransforms[mesh.ParentBone.Index] * world;
                    effect.View = camera.View;
                    effect.Projection = camera.Projection;
                }
                mesh.Draw();
            }
            base.Draw(gameTime);
        }
    }
}
