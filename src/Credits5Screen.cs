/*
 * Shows one full-screen credits image that slides and fades in, then after five seconds of updates
 * replaces itself with a Credits7Screen built with the same ScreenManager and MainCreditsScreen
 * parent. The parent is shared state for the whole sequence: each screen registers itself as the
 * parent's currentScreen when constructed, and once the parent reports AllScreensOut this screen
 * exits on its next update. Pressing back leaves the sequence by exiting and handing control to
 * the parent's GoBack.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano
{
    /// <summary>
    /// A credits screen for the game.
    /// </summary>
    public class Credits5Screen : MenuScreen
    {
        Texture2D BackGroundTexture;


        MainCreditsScreen ParentScreen;

        /// <summary>
        /// Seconds accumulated across Update calls while the parent has not reported AllScreensOut;
        /// compared against 5 to trigger the move to the next screen.
        /// </summary>
        float screenDelay;
        /// <summary>
        /// Set once the five-second delay fires, so OnContinue runs and a Credits7Screen is added
        /// only once, even though Update keeps running while this screen transitions off.
        /// </summary>
        bool IsOnBackGround;

        public Credits5Screen()
            : base("")
        {
            StartScreen();
        }


        public Credits5Screen(ScreenManager screenManager, MainCreditsScreen parentScreen)
            : base("")
        {
            // ScreenManager has to be assigned before StartScreen runs, because StartScreen loads
            // the texture through ScreenManager.Game.Content.
            ScreenManager = screenManager;
            ParentScreen = parentScreen;
            ParentScreen.currentScreen = this;
            StartScreen();
        }

        void StartScreen()
        {
            //Load the background texture
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Credits//CreditsScreens5");

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {

            if (ParentScreen.AllScreensOut)
            {
                ExitScreen();
            }

            else
            {
                //Wait 5 seconds and then proceed
                screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // At 60 updates per second each step adds about 0.0167 seconds, so the condition
                // first holds around the 300th update.
                if (screenDelay >= 5.0f && !IsOnBackGround)
                {
                    IsOnBackGround = true;
                    OnContinue();
                }
            }


            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        /// <summary>
        /// Handles user input. 
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.MenuBack)
            {
                OnBack();
            }
        }

        /// <summary>
        /// Event handler for when the Continue menu entry is selected.
        /// </summary>
        protected override void OnContinue()
        {
            ExitScreen();
            ScreenManager.AddScreen(new Credits7Screen(ScreenManager, ParentScreen));
        }


        protected override void OnBack()
        {
            ExitScreen();

            ParentScreen.GoBack();
        }



        public override void UnloadContent()
        {
            //Unload the background texture
            BackGroundTexture = null;
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Draw the background

            Vector2 position = new Vector2(0, 0);
            // Squaring eases the slide: a TransitionPosition of 0.5 gives an offset of 0.25, which
            // is 64 pixels left while transitioning on or 128 pixels right otherwise; at 0 the
            // image sits at the origin.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 backgroundPosition = new Vector2(0f, 0f);

            if (ScreenState == ScreenState.TransitionOn)
            {
                position.X -= transitionOffset * 256;
                backgroundPosition.X -= transitionOffset * 256;
            }
            else
            {
                position.X += transitionOffset * 512;
                backgroundPosition.X += transitionOffset * 512;
            }

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // The texture is tinted by white scaled by TransitionAlpha divided by 255 to fade it,
            // and the rectangle always spans the full viewport, so only its X position moves.
            Color fadeColor = Color.White * (TransitionAlpha / 255f);
            Rectangle backgroundRectangle =
                new Rectangle((int)backgroundPosition.X, (int)backgroundPosition.Y, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();

            ScreenManager.SpriteBatch.Draw(BackGroundTexture, backgroundRectangle, fadeColor);

            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }

    }
}
