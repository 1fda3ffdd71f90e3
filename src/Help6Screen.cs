/*
 * Shows one help page as a single background image stretched over the viewport, which slides and
 * fades with the screen's transitions. Input moves to the next page (Help6bScreen), the previous
 * page (Help5Screen), or back through the parent MainHelpScreen's GoBack. Each move plays a click,
 * exits this screen and adds its replacement, passing on the same ScreenManager and parent. The
 * two-argument constructor records this page as the parent's currentScreen before loading its
 * content.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Seltano.HelperClasses;

using Seltano.Sounds;
namespace Seltano
{
    /// <summary>
    /// The how to play screen introduces users to the game.
    /// </summary>
    public class Help6Screen : MenuScreen
    {

        #region Fields

        Texture2D BackGroundTexture;

        MainHelpScreen ParentScreen;

        #endregion

        /// <summary>
        /// Constructors
        /// </summary>
        public Help6Screen()
            : base("")
        {
            StartScreen();
        }

        public Help6Screen(ScreenManager screenManager, MainHelpScreen parentScreen)
            : base("")
        {
            this.ScreenManager = screenManager;
            ParentScreen = parentScreen;
            // The parent's currentScreen is set before StartScreen, so the parent already points
            // at this page while its content loads.
            ParentScreen.currentScreen = this;

            // StartScreen loads through this.ScreenManager.Game.Content, so the manager has to be
            // assigned before this call.
            StartScreen();
        }
        
        void StartScreen()
        {
            BackGroundTexture = this.ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Help//HelpScreens6");

            // The page fades in over one second and out over half a second.
            TransitionOnTime = TimeSpan.FromSeconds(1);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

        }
        /// <summary>
        /// Updates the how to play screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        /// <summary>
        /// Handles user input.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Leave help

            if (input.MenuQuit)
            {
                // Each branch returns after acting, so one call causes at most one move, checked
                // in the order quit, continue, back, cancel. Without the returns, a second handler
                // could exit again and add another screen.
                OnQuitScreen();
                return;
            }

            // Continue-Right
            if (input.MenuContinue)
            {
                OnContinue();
                return;
            }

            // Back-Left
            if (input.MenuBack)
            {
                OnBack();
                return;
            }

            // End screen
            if (input.MenuCancel)
            {
                // Cancel ends the same way as quit, by returning control to the parent.
                OnCancel();
            }
        }

        protected override void OnContinue()
        {
            // Show screen 6b
            Sound.Play("ButtonClick1");
            // This page starts its transition off while the next page is added with the same
            // manager and parent, so the help sequence keeps one parent throughout.
            ExitScreen();
            this.ScreenManager.AddScreen(new Help6bScreen(this.ScreenManager, ParentScreen));
        }



        protected override void OnBack()
        {
            // Show screen 5
            Sound.Play("ButtonClick1");
            ExitScreen();
            this.ScreenManager.AddScreen(new Help5Screen(this.ScreenManager, ParentScreen));
        }


        protected override void OnQuitScreen()
        {
            Sound.Play("ButtonClick1");
            ExitScreen();

            // Quitting does not add a new page. It hands control to the parent's GoBack.
            ParentScreen.GoBack();
        }

        protected override void OnCancel()
        {
            Sound.Play("ButtonClick1");
            ExitScreen();

            ParentScreen.GoBack();
        }

        public override void UnloadContent()
        {

            // This only drops the reference. The texture came from the game's shared
            // ContentManager and is not disposed here.
            BackGroundTexture = null;
        }


        /// <summary>
        /// Draws how to play.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {


            Vector2 position = new Vector2(0f, 0f);

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 DoublePosition = new Vector2(0f, 0f);

            // Slide background animation
            if (ScreenState == ScreenState.TransitionOn)
            {
                // The offset is TransitionPosition squared. While transitioning on, the image
                // shifts left by up to 256 pixels, and otherwise right by up to 512. For example,
                // at TransitionPosition 0.5 the offset is 0.25, giving 64 pixels left or 128
                // pixels right.
                position.X -= transitionOffset * 256;
                DoublePosition.X -= transitionOffset * 256;
            }
            else
            {
                position.X += transitionOffset * 512;
                DoublePosition.X += transitionOffset * 512;
            }

            // Draw the help background.

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;


            // TransitionAlpha divided by 255 gives the fade factor. At 255 the image draws at full
            // white, and at 0 it is invisible.
            Color color = Color.White * (this.TransitionAlpha / 255f);

            // The rectangle stretches the texture to the full viewport size and shifts it only
            // horizontally by the slide offset.
            Rectangle rect = new Rectangle((int)DoublePosition.X, (int)DoublePosition.Y, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, color);


            ScreenManager.SpriteBatch.End();


        }

    }

}
