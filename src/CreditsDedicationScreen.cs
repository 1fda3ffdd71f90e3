/*
 * Shows the full-screen dedication image in the credits chain. It fades in over three seconds and
 * hands over to Credits9Screen after 8.5 seconds, unless the player backs out first. Like the
 * other slides, it registers itself as the parent MainCreditsScreen's current slide and exits when
 * the parent's AllScreensOut flag is set. A back press goes through the parent's GoBack, so the
 * whole sequence returns to the main menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Seltano.HelperClasses;
using Seltano.Sounds;

namespace Seltano
{
    /// <summary>
    /// Credits slide showing the dedication.
    /// </summary>
    public class CreditsDedicationScreen : MenuScreen
    {
        #region Fields

        Texture2D BackGroundTexture;
        float screenDelay = 0;
        /// <summary>
        /// Guards the timed advance so that only one next slide is created.
        /// </summary>
        bool IsOnBackGround = false;

        private MainCreditsScreen ParentScreen;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor loads the screen content.
        /// </summary>
        public CreditsDedicationScreen()
            : base("")
        {
            StartScreen();
        }

        public CreditsDedicationScreen(ScreenManager screenManager, MainCreditsScreen parentScreen)
            : base("")
        {
            ScreenManager = screenManager;
            ParentScreen = parentScreen;

            ParentScreen.currentScreen          = this;

            StartScreen();
        }

        private void StartScreen()
        {
            BackGroundTexture           = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Credits//CreditsScreensDedication");

            // When both start on the first update, three of the 8.5 seconds counted in Update fall
            // within this fade-in, which leaves about 5.5 seconds of the fully shown image.
            TransitionOnTime            = TimeSpan.FromSeconds(3.0);
            TransitionOffTime           = TimeSpan.FromSeconds(1.0);
        }
        #endregion

        #region Update and Handle Input

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Set by the parent's GoBack when the player cancels from any slide; exiting here
            // closes this slide without starting the next one.
            if (ParentScreen.AllScreensOut)
            {
                ExitScreen();
            }
            else
            {
                screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // The timer adds each frame's elapsed seconds, so this fires on the first update
                // where the total reaches 8.5; after that, IsOnBackGround blocks any repeat.
                if (screenDelay >= 8.5 && !IsOnBackGround)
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

        #endregion

        #region Handle Menu Entry

        /// <summary>
        /// Moves on to the next credits slide.
        /// </summary>
        protected override void OnContinue()
        {
            ExitScreen();
            ScreenManager.AddScreen(new Credits9Screen(ScreenManager, ParentScreen));
        }

        protected override void OnBack() 
        {
            ExitScreen();
            // GoBack removes the registered slide only if it is not already exiting, then stops
            // the music and opens the main menu.
            ParentScreen.GoBack();
        }

        public override void UnloadContent()
        {
            BackGroundTexture = null;
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 offset = new Vector2(0.0f, 0.0f);
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 pos = new Vector2(0.0f, 0.0f);
            if (ScreenState == ScreenState.TransitionOn)
            {
                offset.X -= transitionOffset * 256.0f;
                pos.X -= transitionOffset * 256.0f;
            }
            else
            {
                offset.X += transitionOffset * 512.0f;
                pos.X += transitionOffset * 512.0f;
            }
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Color color = Color.White * (TransitionAlpha / 255f);
            // Anchored at the origin, so during transitions this slide only fades through
            // TransitionAlpha instead of sliding sideways.
            Rectangle rect = new Rectangle(0, 0, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, color);
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}
