/*
 * The parent of the help pages. Shortly after it appears it opens the first page; each page
 * registers itself as currentScreen and, when the player leaves, calls GoBack, which removes the
 * current page, closes this screen and returns to the main menu.
 */
using System;
using Microsoft.Xna.Framework;

namespace Seltano
{
    /// <summary>
    /// The How To Play screen, which opens the help pages on top of itself.
    /// </summary>
    public class MainHelpScreen : MenuScreen
    {
        #region Fields

        public GameScreen currentScreen;
        float screenDelay;
        bool IsOnBackGround;
        bool isKilled = false;

        #endregion

        #region Initialization

        public MainHelpScreen(bool IsSoundFired, ScreenManager screenManager)
            : base("")
        {
            ScreenManager = screenManager;

            TransitionOnTime = TimeSpan.FromSeconds(0.3);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        #endregion

        #region Update and Handle Input

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The first page opens once, a second after this screen appears.
            if (screenDelay >= 1.0f && !IsOnBackGround && !isKilled)
            {
                IsOnBackGround = true;
                OnContinue();
            }

            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void HandleInput(InputState input)
        {
            if (input.MenuBack)
            {
                OnBack();
            }
        }

        #endregion

        #region Handle Menu Entry

        protected override void OnContinue()
        {
            ScreenManager.AddScreen(new Help1Screen(ScreenManager, this));
        }

        public void GoBack()
        {
            if (currentScreen != null && !currentScreen.IsExiting)
            {
                ScreenManager.RemoveScreen(currentScreen);
            }
            OnBack();
        }

        protected override void OnBack()
        {
            isKilled = true;
            ExitScreen();
            ScreenManager.AddScreen(new MainMenuScreen(true));
            currentScreen = null;
        }

        #endregion
    }
}
