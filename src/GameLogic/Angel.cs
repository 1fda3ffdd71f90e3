/*
 * Runs an angel figure that shows up once a linked Man2 is hidden. It loads a model picked by its
 * AngelType, counts down appearanceDelay in Update while that man is hidden, and is rendered only
 * through DrawAngel. manHealed must be assigned before the angel is enabled, since Update and
 * DrawAngel read it every frame. UnLoad disables the angel and drops that link.
 */
namespace Seltano.GameLogic
{
    #region Using Statements
    
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;        
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using Seltano.Sounds;
    using Seltano.HelperClasses;
    #endregion

    public class Angel : GameworldCharacter2
    {
        #region Fields
        
        public enum Animations
        {
            Flap,
            Idle
        }

        public Animations CurrentAnimation
        {
            get { return currentAnimation; }
        }
        public bool canMove = true;
        public bool isVisible = true;
        public bool soundPlayed = false;

        public int archAngelIndex = 0;
        public Man2 manHealed;        
        public bool IsFinallyVisible = false;
        /// <summary>
        /// Seconds before the angel may be drawn. It starts at 1.0, counts down only while
        /// manHealed is hidden, and UnLoad does not reset it.
        /// </summary>
        private float appearanceDelay = 1.0f;

        private Animations currentAnimation;
        private AngelType angel;

        public int PointsMultiplicationFactor = 1;
        private Vector3 velocity = Vector3.Zero;
        #endregion

        #region Initialization

        public Angel(Game game, AngelType angelType)
            : base(game)
        {
            angel = angelType;
            Enabled = false;
        }

        public Angel(Game game, AngelType angelType, int pointsMultiplication)
            : base(game)
        {
            angel = angelType;
            Enabled = false;
            PointsMultiplicationFactor = pointsMultiplication;
        }

     
        protected override void LoadContent()
        {
            // The AngelType value indexes the model name table, so every enum value needs an entry
            // there.
            Load(ItemTypes.AngelModelFileName[(int)angel]);
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        public void UnLoad()
        {
            Enabled = false;
            manHealed = null;
        }

        protected override void Dispose(bool disposing)
        {
           
            base.Dispose(disposing);
        }

        public void SetAnimation(int animationNumber, float speed)
        {
            // Plays without looping or waiting; unlike the enum overload below, this one leaves
            // CurrentAnimation unchanged.
            SetAnimation(animationNumber, speed, false, false);
        }
        public void SetAnimation(Animations animation,float animationSpeed, bool enableLoop, bool waitFinish)
        {
            SetAnimation((int)animation, animationSpeed, enableLoop, waitFinish);
            currentAnimation = animation;
        }

        #endregion

        #region Update
        public override void Update(GameTime time)
        {
            if (!Enabled) return; // UnLoad may disable it earlier in the frame, as XNA then skipped it
            TempMove(time);
            float DeltaTime = (float)time.ElapsedGameTime.TotalSeconds;

            // Example: with 0.25 s frames the delay falls from 1.0 to 0 after four updates in
            // which the man is hidden; frames where he is still visible do not count.
            if (isVisible && !manHealed.isVisible) appearanceDelay -= DeltaTime;
            base.Update(time);
        }

        private void TempMove(GameTime time)
        {
        }
        #endregion

        void PlaySound()
        {
            // The flag is set for every angel type, but only Arch_Angel plays anything, and only
            // on its first visible draw.
            if (!soundPlayed)
            {
                soundPlayed = true;
                if (angel == AngelType.Arch_Angel)
                {
                    Sound.Play("ChoirHit");
                }
                
            }
        }

        #region Draw
        public override void Draw(GameTime time)
        {
            // Draw clears Visible and skips base.Draw, so the regular draw pass shows nothing; the
            // angel appears only when DrawAngel is called.
            Visible = false;
           
        }
        public void DrawAngel(GameTime time)
        {
            if (isVisible && appearanceDelay <= 0 && (!manHealed.isVisible))
            {
                PlaySound();
                base.Draw(time);              
                // The delay reaches -1.5 after 1.5 more seconds of counting past the first draw,
                // so IsFinallyVisible latches 2.5 s after counting began.
                if(appearanceDelay <= -1.5f)    IsFinallyVisible = true;
            }
        }
        #endregion
    }
}
