/*
 * Shows the first help image under a MainHelpScreen parent and lets the player page forward to
 * Help2Screen or leave. The constructor registers the page as the parent's current screen and then
 * loads its texture through ScreenManager, which must be assigned first. HandleInput checks quit,
 * continue, back and cancel in that order and acts on the first one pressed, each with a click
 * sound. Quit, back and cancel all exit and call the parent's GoBack. Draw slides and fades the
 * image, entering over one second and leaving over half a second.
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
    /// The first help page, letting the player page forward or go back.
    /// </summary>
    public class Help1Screen : MenuScreen
    {

        #region Properties

        Texture2D BackGroundTexture;
        MainHelpScreen ParentScreen;

        #endregion

        #region Initialization

        public Help1Screen()
            : base("")
        {
            StartScreen();
        }

        public Help1Screen(ScreenManager screenManager, MainHelpScreen parentScreen)
            : base("")
        {
            // ScreenManager must be set before StartScreen, which loads the texture through
            // ScreenManager.Game.Content.
            ScreenManager = screenManager;

            ParentScreen = parentScreen;
            // Registers this page as the parent's current page; Help2Screen's constructor replaces
            // it when paging forward.
            ParentScreen.currentScreen = this;

            StartScreen();
        }

        void StartScreen()
        {
            // Builds the asset name Textures/Help//HelpScreens1 from the shared folder prefix.
            BackGroundTexture = this.ScreenManager.Game.Content.Load<Texture2D>(HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Help//" + "HelpScreens1");

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            // Leaving takes half as long as entering, so the rightward slide of up to 512 pixels
            // happens within half a second.
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion

        /// <summary>
        /// Adds nothing to the base update; unlike the credits pages there is no timer, so paging
        /// happens only through input.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #region Handle Input

        /// <summary>
        /// Responds to user input, paging forward or going back.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Quit is checked first and each branch returns, so when several buttons fire in one
            // frame only the first match acts; for example, continue and back together only page
            // forward.
            if (input.MenuQuit) { OnQuitScreen(); return; }

            if (input.MenuContinue) { OnContinue(); return;  }
            if (input.MenuBack) { OnBack();  return; }
            // Cancel is the last check, so it needs no return.
            if(input.MenuCancel) { OnCancel(); }
        }


        #endregion

        #region Handle UI Input

        /// <summary>
        /// Moves on to the next help page.
        /// </summary>
        protected override void OnContinue()
        {
            // The click plays on the same frame as the press, before the page starts leaving.
            Sounds.Sound.Play("ButtonClick1");

            ExitScreen();
            // The next page gets the same parent, so it becomes the parent's current screen.
            ScreenManager.AddScreen(new Help2Screen(ScreenManager, ParentScreen));
        }

        /// <summary>
        /// Returns to the parent help screen.
        /// </summary>
        protected override void OnBack()
        {
            Sounds.Sound.Play("ButtonClick1");

            ExitScreen();
            ParentScreen.GoBack();
        }

        /// <summary>
        /// Same effect as OnBack and OnCancel: click, exit and return to the parent.
        /// </summary>
        protected override void OnQuitScreen()
        {
            Sounds.Sound.Play("ButtonClick1");

            ExitScreen();
            ParentScreen.GoBack();
        }

        protected override void OnCancel()
        {
            Sounds.Sound.Play("ButtonClick1");

            ExitScreen();
            ParentScreen.GoBack();
        }
        #endregion


        public override void UnloadContent()
        {
            BackGroundTexture = null;
        }

        /// <summary>
        /// Draws the help page.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Vector2 Position = new Vector2(0, 0);

            // TransitionPosition is squared, so at 0.5 the offset is 0.25, giving -64 pixels while
            // entering and +128 while leaving.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 locationHelp = new Vector2(0, 0);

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
        }

    }
}
