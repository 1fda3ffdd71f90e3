/*
 * Moves between screen sets. Load stops music, tells every current screen to exit and adds a
 * LoadingScreen holding the screens to show next. That screen waits until it is Active and the
 * only screen left, and it checks this in Draw so that one frame has been shown without the old
 * screens. On the following Update it exits, adds each non-null queued screen and resets the
 * game's elapsed time. When loading is flagged slow, it draws a full-screen loading texture and a
 * "Loading..." caption in the meantime. UnLoadAll only stops music and exits every screen,
 * queueing nothing.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Seltano.HelperClasses;
using Seltano.GameLogic;
using Seltano.Sounds;

namespace Seltano
{
    /// The loading screen coordinates transitions between the menu system and the
    /// actual game. Create a new instance of this class and activate it to create a loading screen.
    class LoadingScreen : GameScreen
    {
        /// <summary>
        /// Private, so instances come only from Load.
        /// </summary>
        LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                              GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            // One second by default, and two when any queued screen is a gameplay or quit screen;
            // both checks set the same value, so a mix of both kinds still gets two.
            TransitionOnTime = TimeSpan.FromSeconds(1.0d);

            
            // Load passes its params array, which is empty rather than null when no screens are
            // given; both checks then leave the one-second default.
            if (screensToLoad != null && screensToLoad.Any(screen => screen is GameplayScreens))
            {
                TransitionOnTime = TimeSpan.FromSeconds(2.0d);
            }

            if (screensToLoad != null && screensToLoad.Any(screen => screen is QuitBuyGameScreen || screen is QuitFullGameScreen))
            {
                TransitionOnTime = TimeSpan.FromSeconds(2.0d);
            }
        }
        public static void Load(ScreenManager screenManager, bool loadingIsSlow, params GameScreen[] screensToLoad)
        {
            Sound.StopCategory("Music");

            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
            {
                screen.ExitScreen();
            }
            
                // Create and activate the loading screen.
                LoadingScreen loadingScreen = new LoadingScreen(screenManager, loadingIsSlow, screensToLoad);

                // Added after the exits so that, once the others finish leaving, it is the single
                // screen Draw waits for.
                screenManager.AddScreen(loadingScreen);
            
        }

        public static void UnLoadAll(ScreenManager screenManager)
        {
            Sound.StopCategory("Music");

            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
            {
                screen.ExitScreen();
            }

        }


        #region Fields

        bool loadingIsSlow;
        /// <summary>
        /// Written by Draw and read by Update, which ties the load to the first Update after a
        /// frame drawn with no other screens.
        /// </summary>
        bool otherScreensAreGone;

        GameScreen[] screensToLoad;

        float rotorAngle = 0f;

        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // If all the previous screens have finished transitioning off, it is time to actually perform the load.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Grows with elapsed seconds and wraps at 2π, so 6.5 becomes about 0.217.
            rotorAngle += elapsedTime;

            rotorAngle %= MathHelper.TwoPi;



            if (otherScreensAreGone)
            {
                ExitScreen();
                //Load the final screens
                foreach (GameScreen screen in screensToLoad)
                {
                    // Null entries are skipped, so callers may leave gaps in the array.
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen);
                    }
                }

                // Once the load has finished, we use ResetElapsedTime to tell the game's
                // timing mechanism that we have just finished a very long frame, and that
                // it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }
        public override void Draw(GameTime gameTime)
        {
            Rectangle safeArea = ExtraFunctions.SimulateSafeArea(ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea);
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must have
            // actually drawn a frame without them before we perform the load.
            if ((ScreenState == ScreenState.Active) &&
                (ScreenManager.GetScreens().Length == 1))
            {
                otherScreensAreGone = true;
            }

            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load very quickly, and
            // it would look silly if we flashed this up for just a fraction of a
            // second while returning from the game to the menus. This parameter
            // tells us how long the loading is going to take, so we know whether
            // to bother drawing the message.
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;
                var viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString("Loading...");
                // The caption is centred, then raised 300 px; a 720 px viewport with 40 px text
                // puts it at (720 - 40) / 2 - 300 = 40.
                Vector2 textPosition = (viewportSize - textSize) / 2;

                textPosition.Y = textPosition.Y - 300f;

                // Alpha follows the transition, so the image and the caption fade in together.
                Color color = Color.White * (TransitionAlpha / 255f);


                Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);


                Vector2 rotorOrigin = new Vector2(viewport.Width / 2, safeArea.Y + 82);


                spriteBatch.Begin();

                // Drawn first in the same batch so the caption lands on top of the stretched
                // texture.
                spriteBatch.Draw(this.ScreenManager.LoadingTexture, fullscreen, color);

                spriteBatch.DrawString(font, "Loading...", textPosition, color);

                spriteBatch.End();
            }
        }

        #endregion
    }
}
