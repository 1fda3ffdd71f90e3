/*
 * Play-options screen that hands off to mode selection. About one second after it appears, Update
 * calls OnContinue, which pushes a GameModeSelectionScreen with this screen as its owner. That
 * screen can then call GoBack or GoForward: each removes the screen held in currentScreen unless
 * it is already exiting, then exits this screen and opens either the main menu or
 * PlayLocationsMenuScreen. isKilled stops the automatic hand-off once any exit path has run. Draw
 * slides a full-viewport background in and out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.HelperClasses;
using Seltano.Sounds;


namespace Seltano
{
    /// <summary>
    /// The play options screen, which opens the game mode selection on top of itself.
    /// </summary>
    public class PlayOptionsMenuScreen : MenuScreen
    {
        Texture2D PlayOptionsBackGroundTexture;

        /// <summary>
        /// Public fields. GoBack and GoForward need currentScreen to be set, because they read its
        /// IsExiting.
        /// </summary>
        public GameScreen currentScreen;
        public GameScreen nextScreen;
        /// <summary>
        /// Seconds since construction, added up in Update.
        /// </summary>
        float screenDelay;
        /// <summary>
        /// Set when the automatic hand-off fires, so that it happens only once.
        /// </summary>
        bool IsOnBackGround;
        bool isKilled = false;

        #region Initialization
 

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlayOptionsMenuScreen()
            : base("")
        {
            StartScreen(false);
        }

        public PlayOptionsMenuScreen(bool IsSoundFired)
            : base("")
        {
            StartScreen(IsSoundFired);
        }

        public PlayOptionsMenuScreen(bool IsSoundFired, ScreenManager screenManager)
            : base("")
        {
            this.ScreenManager = screenManager;

            StartScreen(IsSoundFired);
        }


        void StartScreen(bool isSoundFired)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.3);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // One second after creation, the mode selection screen is opened once, unless an exit
            // has already started.
            if ((screenDelay >= 1.0f) && (!IsOnBackGround) && (!isKilled))
            {
                IsOnBackGround = true;
                OnContinue();
            }

            // Keeps the float counter bounded. IsOnBackGround stays true after the reset, so the
            // hand-off does not repeat.
            if (screenDelay >= 5000.0f)
            {
                screenDelay = 0.0f;
            }

            // Passing false for coveredByOtherScreen keeps this screen from fading off or hiding
            // while mode selection sits on top, so its background stays. IsActive is still false
            // while the other screen has focus.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, continuing or leaving the screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Quit presses are swallowed here and end input handling for the frame.
            if (input.MenuQuit)
            {
                return;
            }
            else if (input.MenuContinue)
            {
                OnContinue();
            }
            else if (input.MenuBack)
            {
                OnBack();
            }
            else if (input.MenuCancel)
            {
                OnCancel();
            }
        }

        /// <summary>
        /// Opens the game mode selection screen.
        /// </summary>
        protected override void OnContinue()
        {
            // Set here too, so that a Continue press before the automatic hand-off is not followed
            // by a second selection screen.
            IsOnBackGround = true;
            ScreenManager.AddScreen(new GameModeSelectionScreen(ScreenManager, this));
        }

        /// <summary>
        /// Returns to the main menu.
        /// </summary>
        protected override void OnQuitScreen()
        {
            Sound.Play("ButtonClick1");
            
            // Set before ExitScreen so that the delayed hand-off in Update cannot fire during the
            // fade-out.
            isKilled = true;
            ExitScreen();

            ScreenManager.AddScreen(new MainMenuScreen(true));
        }

        public void GoBack()
        {
            // A screen that is already exiting is left to finish its own fade instead of being
            // removed at once.
            if (currentScreen.IsExiting == false)
            {
                ScreenManager.RemoveScreen(currentScreen);
            }
            OnBack();
        }

        public void GoForward()
        {
            if (currentScreen.IsExiting == false)
            {
                ScreenManager.RemoveScreen(currentScreen);
            }
            OnForward();
        }

        void OnForward()
        {
            isKilled = true;
            Sound.Play("ButtonClick1");

            ExitScreen();
            // The new locations screen receives this screen's manager directly.
            ScreenManager.AddScreen(new PlayLocationsMenuScreen(true, ScreenManager));
        }

        /// <summary>
        /// Returns to the main menu.
        /// </summary>
        protected override void OnBack()
        {
            isKilled = true;
            Sound.Play("ButtonClick1");

            ExitScreen();
            ScreenManager.AddScreen(new MainMenuScreen(true));
        }

        /// <summary>
        /// When the user cancels the screen, return to the main menu.
        /// </summary>
        protected override void OnCancel()
        {
            isKilled = true;
            Sound.Play("ButtonClick1");

            ExitScreen();
            ScreenManager.AddScreen(new MainMenuScreen(true));
      }

        #endregion

        #region Unload & Draw

        public override void UnloadContent()
        {
            PlayOptionsBackGroundTexture = null;
        }


        public override void Draw(GameTime gameTime)
        {
            Vector2 position = new Vector2(0, 0);

            // animate the position of the screen
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 menuPosition = new Vector2(0, 0);

            // Same easing as the menu base: at position 0.5 the background sits 64 px left while
            // arriving and 128 px right while leaving.
            if (ScreenState == ScreenState.TransitionOn)
            {
                position.X -= transitionOffset * 256;
                menuPosition.X -= transitionOffset * 256;
            }
            else
            {
                position.X += transitionOffset * 512;
                menuPosition.X += transitionOffset * 512;
            }

            // Draw the menu scroll.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Color color = Color.White * (TransitionAlpha / 255f);
            // Covers the full viewport at its current slide position.
            Rectangle menuAreaProjection = new Rectangle((int)menuPosition.X, (int)menuPosition.Y, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(ScreenManager.PlayOptionsBackGroundTexture, menuAreaProjection, color);
            ScreenManager.SpriteBatch.End();
        }
        #endregion


    }
}
