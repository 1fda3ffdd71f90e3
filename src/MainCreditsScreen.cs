/*
 * Runs the credits sequence. It shows the credits background, sets a signed-in gamer's presence to
 * watching credits, and after 1.75 seconds pushes the first slide; from then on, each slide pushes
 * the next. Slides keep a reference to this screen, register themselves in currentScreen and poll
 * AllScreensOut. Backing out, either here or through a slide calling GoBack, stops the sound
 * categories and marks the sequence killed. It then removes the showing slide and replaces
 * everything with the main menu, restoring the at-menu presence.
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
    /// Base screen of the credits sequence; shows the credits background and starts the credit slides.
    /// </summary>
    public class MainCreditsScreen : MenuScreen
    {
        #region Fields

        Texture2D BackGroundTexture;
        /// <summary>
        /// The slide now showing; each slide's constructor assigns itself here so GoBack can remove
        /// it.
        /// </summary>
        public GameScreen currentScreen;
        public GameScreen nextScreen;
        float screenDelay = 0;
        bool IsOnBackGround = false;
        /// <summary>
        /// Passed to base.Update in place of the real covered flag; while it stays false, slides
        /// stacked on top do not count as covering this background.
        /// </summary>
        public bool shouldGoAway = false;
        /// <summary>
        /// Set by OnBack so the timed start in Update cannot push the first slide after the player
        /// has already left.
        /// </summary>
        public bool isKilled = false;
        /// <summary>
        /// Polled by the slides in their Update; once it is true, they exit instead of advancing.
        /// </summary>
        public bool AllScreensOut = false;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor loads the screen content.
        /// </summary>
        public MainCreditsScreen()
            : base("")
        {
            StartScreen();                        
        }

        public MainCreditsScreen(bool IsSoundFired)
            : base("")
        {
            StartScreen();
        }

        public MainCreditsScreen(ScreenManager screenManager)
            : base("")
        {
            ScreenManager = screenManager;

            StartScreen();
        }

        private void StartScreen()
        {
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Credits//CreditsBg");

            // Presence is changed only when a gamer is signed in.
            if (BackgroundScreen.SignedInGamer != null)
            {
                BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.WatchingCredits;
            }

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }

        #endregion

        #region Update and Handle Input

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Fires once, because IsOnBackGround stays true afterwards. isKilled stops it if the
            // player backed out during the first 1.75 seconds.
            if (screenDelay >= 1.75 && !IsOnBackGround && !isKilled)
            {
                IsOnBackGround = true;
                OnContinue();
            }

            // Resets the timer so the float stays bounded. IsOnBackGround is already true by then,
            // so the reset does not start the slides again.
            if (screenDelay >= 5000)
            {
                screenDelay = 0;
            }
            
            base.Update(gameTime, otherScreenHasFocus, shouldGoAway);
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
        /// Starts the first credits slide.
        /// </summary>
        protected override void OnContinue()
        {
            ScreenManager.AddScreen(new Credits1Screen(ScreenManager, this));
        }

        public void GoBack()
        {
            AllScreensOut = true;

            // A slide that is already exiting is left alone; otherwise it is removed right away.
            if (!currentScreen.IsExiting)
            {
                ScreenManager.RemoveScreen(currentScreen);
            }

            OnBack();
        }

        protected override void OnBack()
        {
            Sound.StopCategory("Music");
            Sound.StopCategory("Default");
            Sound.Update();
            isKilled = true;
            Sound.Play("ButtonClick1");
            ExitScreen();
            // The main menu replaces the credits, and currentScreen is cleared afterwards so no
            // reference to a removed slide remains.
            ScreenManager.AddScreen(new MainMenuScreen(false));

            if (BackgroundScreen.SignedInGamer != null)
            {
                BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.AtMenu;
            }

            currentScreen = null;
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
            Rectangle rect = new Rectangle((int)(pos.X), (int)(pos.Y), viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, color);
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}
