/*
 * Represents an animated person in the game world, with a model chosen by its man type. It owns a
 * disappointment star component, which is drawn only while the disappointed animation is current.
 * It can count down a visibility timer and then hide and disable itself. Automatic component
 * drawing is switched off, so the owner must call DrawMan to render it, and movement only keeps or
 * zeroes the base class's linear velocity.
 */
namespace Seltano.GameLogic
{
    using Seltano.GameBase.Shapes;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    public class Man2 : GameworldCharacter2
    {
        private static int RIGHT_HAND_BONE_ID = 33;
        public int PointsAwardable;
        private PlayerAnimations currentAnimation;
        private ManType man;
        public bool drawStick = false;
        public bool canMove = true;
        public bool canDisappear = false;
        public bool isVisible = true;
        public bool canStayVisible = false;
        public bool isArchAngelHealed = false;
        public int archAngelIndex;
        /// <summary>
        /// Each member's position is the number passed to the base SetAnimation, so reordering or
        /// inserting members changes which clip plays.
        /// </summary>
        public enum PlayerAnimations
        {
            /// <summary>
            /// Still
            /// </summary>
            Idle01,
            /// <summary>
            /// Hand Gestures
            /// </summary>
            Idle02,
            /// <summary>
            /// Lick your finger
            /// </summary>
            Idle03,
            //Shifting to the left and right
            Idle04,
            //Cough
            Idle05,
            //Back Scratch
            Idle06,
            //Walk
            Walk01,
            //Walk stepping back
            Walk02,
            //Discussing
            Discussing01,
            Discussing02,
            //Clapping
            ClapBegin,    // Begin playing clap
            Clap01,
            //Okay
            Happy01,
            Happy02,
            //Kneeling
            Kneeling01,
            //Disappointed
            Disappointed01,
            //Sitting on a chair
            Sitting01,
            //jumping
            Jump01,
            Jump02,
            //Walk stick
            Walk_Stick01
        };

        /// <summary>
        /// Seconds left before a disappearing character hides itself; it counts down only while the
        /// character is visible and allowed to disappear.
        /// </summary>
        private float appearanceTime = 7.0f;
      
        public Seltano.GameBase.Shapes.DisappointmentStar star;

        public PlayerAnimations CurrentAnimation
        {
            get { return currentAnimation; }
        }

        private Vector3 velocity = Vector3.Zero;

        private bool fwd = true;
        private bool bwd;
        private float strideFactor = 2.0f;


        public Man2(Game game, ManType man)
            : base(game)
        {
            this.man = man;
        }

        public Man2(Game game, ManType man, int pointsAwardable)
            : base(game)
        {
            this.man = man;
            this.PointsAwardable = pointsAwardable;
        }
        /// <summary>
        /// Load the player's graphical content.
        /// </summary>
        protected override void LoadContent()
        {
            // The man type's numeric value indexes the model file name table.
            Load(ItemTypes.ManModelFileName[(int)man]);
            star = new DisappointmentStar(this.Game);
            // The star gets this character as its owner and is registered in the game's component
            // list.
            star.manOwner = this;
            this.Game.Components.Add(star);
            base.LoadContent();
        }



        /// <summary>
        /// Unload the player's graphical content.
        /// </summary>
        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        public void UnLoad()
        {
            // This only drops this character's reference to the star.
            star = null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public void AttachWeapon(ItemTypes.PlayerWeaponType weaponType)
        {
            
        }

        public void ResetVisibility()
        {
            // Restores the full seven seconds only, so isVisible and Enabled keep their current
            // values.
            this.appearanceTime = 7.0f;
        }

        /// <summary>
        /// Sets the animation for the player.
        /// </summary>
        /// <param name="animationNumber">The animation to set.</param>
        public void SetAnimation(int animationNumber, float speed, bool enableLoop, bool waitFinish, bool non)
        {
            // This overload leaves currentAnimation unchanged, so DrawMan's star check does not
            // see animations started this way.
            base.SetAnimation(animationNumber, speed, enableLoop, waitFinish);
        }

        public void SetAnimation(PlayerAnimations animation,
            float animationSpeed, bool enableLoop, bool waitFinish)
        {
            base.SetAnimation((int)animation, animationSpeed, enableLoop, waitFinish);
            // Recorded so that DrawMan knows when to draw the star.
            currentAnimation = animation;
        }

        private void UpdateChasePosition()
        {
            
        }


        private void UpdateWaistBone(float elapsedTimeSeconds)
        {
            
        }


        /// <summary>
        /// Updates the player.  This updates the animation system and player movement.
        /// </summary>
        /// <param name="time">Time passed since the last frame.</param>
        public override void Update(GameTime time)
        {
            TempMove(time);
            // Example: with canDisappear set and 0.016 s frames, the timer runs out after about
            // 438 frames, and on the next frame the character is disabled and hidden.
            if (isVisible && canDisappear && appearanceTime >= 0)
            {
                appearanceTime -= (float)time.ElapsedGameTime.TotalSeconds;
            }
            else if (appearanceTime < 0)
            {
                Enabled = false;
                isVisible = false;
            }
            
            base.Update(time);
        }

        private void TempMove(GameTime time)
        {
            if (canMove)
            {
                velocity = LinearVelocity;
                LinearVelocity = velocity;

            }
            else
            {
                // A character that cannot move has its velocity zeroed every frame, so it stays in
                // place even if a velocity was set elsewhere.
                LinearVelocity = Vector3.Zero;
            }

        }

        public override void Draw(GameTime time)
        {
            // Stops the component system's automatic draw, so rendering happens only through
            // DrawMan.
            Visible = false;
        }

        public void DrawMan(GameTime time)
        {
            // canStayVisible keeps the character drawn even after the timer has hidden it.
            if (isVisible || canStayVisible)
            {
                if (currentAnimation == PlayerAnimations.Disappointed01)
                {                    
                    // The star is drawn before the model, and only while the disappointed
                    // animation is the recorded one.
                    star.Draw();
                }
                base.Draw(time);
            }
        }
    }
}
