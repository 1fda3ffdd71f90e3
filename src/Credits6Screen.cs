/*
 * Shows one full-screen credits image that slides in, waits five seconds and then replaces itself
 * with the next credits page, all under a MainCreditsScreen parent. The constructor registers the
 * page as the parent's current screen and then loads the texture, which needs ScreenManager to be
 * set first. Update counts elapsed time, but once the parent reports AllScreensOut it exits
 * instead of advancing. The back button exits and asks the parent to go back, while Draw slides
 * and fades the image with the screen transition.
 */
#region Using Statements

using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

#endregion Using Statements

namespace Seltano
{
    /// <summary>
    /// A credits page that moves on to the next page after a few seconds.
    /// </summary>
    public class Credits6Screen : MenuScreen
    {

        #region Properties

        Texture2D BackGroundTexture;
        MainCreditsScreen ParentScreen;
        /// <summary>
        /// Seconds added up in Update while the parent still has pages in, compared against 5 to
        /// decide when to advance.
        /// </summary>
        float screenDelay = 0;
        /// <summary>
        /// Latch set when the five-second advance fires, so OnContinue runs only once even though
        /// Update keeps being called afterwards.
        /// </summary>
        bool IsOnBackGround = false;
        #endregion

        #region Initialization

        public Credits6Screen()
            : base("")
        {
            StartScreen();
        }

        public Credits6Screen(ScreenManager screenManager, MainCreditsScreen parentScreen)
            : base("")
        {
            // ScreenManager is assigned before StartScreen because the texture load goes through
            // ScreenManager.Game.Content.
            ScreenManager = screenManager;

            ParentScreen = parentScreen;
            // Registers this page as the parent's current page; the next page's constructor
            // overwrites it in turn.
            ParentScreen.currentScreen = this;

            StartScreen();
        }

        void StartScreen()
        {
            // Builds the asset name Textures/Credits//CreditsScreens6 from the shared folder
            // prefix.
            BackGroundTexture = this.ScreenManager.Game.Content.Load<Texture2D>(HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Credits//" + "CreditsScreens6");

            // One second each way; Draw uses TransitionPosition over these spans to slide and fade
            // the image.
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }
        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // When the parent has signalled that all its pages should go, this page exits without
            // starting the next one.
            if (ParentScreen.AllScreensOut)
            {
                ExitScreen();
            }
            else
            {
                // Adds this frame's seconds; at 60 frames a second the sum reaches 5 after about
                // 300 frames.
                screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (screenDelay >= 5 && !IsOnBackGround)
                {
                    IsOnBackGround = true;
                    OnContinue();
                }
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #region Handle Input

        /// <summary>
        /// Responds to user input, going back when requested.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Only back is handled here, so moving forward comes solely from the timer in Update.
            if (input.MenuBack)
            {
                OnBack();
            }
        }


        #endregion

        #region Handle UI Input

        /// <summary>
        /// Moves on to the next credits page.
        /// </summary>
        protected override void OnContinue()
        {
            ExitScreen();
            // The next page gets the same parent, so it registers itself as current and sees the
            // same AllScreensOut signal.
            ScreenManager.AddScreen(new Credits8Screen(ScreenManager, ParentScreen));
        }

        /// <summary>
        /// Returns to the parent credits screen.
        /// </summary>
        protected override void OnBack()
        {
            ExitScreen();
            ParentScreen.GoBack();
        }

        #endregion


        public override void UnloadContent()
        {
            BackGroundTexture = null;
        }

        /// <summary>
        /// Draws the credits page.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Vector2 Position = new Vector2(0, 0);

            // Squaring eases the slide: a TransitionPosition of 0.5 gives 0.25, which puts the
            // image 64 pixels left while coming on or 128 pixels right while going off.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 locationHelp = new Vector2(0, 0);

            // Every state other than TransitionOn takes the rightward branch, so leaving slides
            // the image up to 512 pixels, twice the 256-pixel entry slide.
            if (ScreenState == Seltano.ScreenState.TransitionOn)
            {
                Position.X -= transitionOffset * 256;
                locationHelp.X -= transitionOffset * 256;
            }
            else
            {
                Position.X += transitionOffset * 512;
                locationHelp.X += transitionOffset * 512;
            }

            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;

            // Fade the popup alpha during transitions.
            Color color = Color.White * (TransitionAlpha / 255f);

            // Draw the background rectangle.
            Rectangle backgroundRectangle = new Rectangle((int)locationHelp.X, (int)locationHelp.Y, viewport.Width, viewport.Height);


            ScreenManager.SpriteBatch.Begin();
            this.ScreenManager.SpriteBatch.Draw(BackGroundTexture, backgroundRectangle, color);
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }


    }
}
