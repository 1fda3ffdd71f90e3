/*
 * Shows the third full-screen help page and sends menu input to the neighbouring help pages or
 * back to the help screen that owns them. The owning help screen is handed from page to page, and
 * the constructor that takes it records this page as the owner's currentScreen. Continue swaps
 * this page for Help4Screen and Back swaps it for Help2Screen. Quit and Cancel close the page and
 * return control through the owner's GoBack. Draw stretches the background over the viewport,
 * slides it sideways during transitions and fades it with the transition alpha.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Seltano.Sounds;
using Seltano.HelperClasses;
#endregion

namespace Seltano
{
    public class Help3Screen : MenuScreen
    {
                 
        #region Fields

        Texture2D BackGroundTexture;
        private MainHelpScreen ParentScreen;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public Help3Screen()
            : base("")
        {
            StartScreen();
           
        }


        /// <summary>
        /// Screen Constructor
        /// </summary>
        /// <param name="screenManager"></param>
        public Help3Screen(ScreenManager screenManager, MainHelpScreen parentScreen)
            : base("")
        {
            // This must be set before StartScreen, which loads the background through
            // ScreenManager.Game.Content.
            this.ScreenManager = screenManager;
            this.ParentScreen = parentScreen;
            // Tells the owning help screen that this page is now the one showing. Every page
            // created through Continue or Back receives the same owner.
            this.ParentScreen.currentScreen = this;
            StartScreen();
        }

        private void StartScreen()
        {
            this.BackGroundTexture = this.ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Help//HelpScreens3");
            // A one-second fade in and a half-second fade out. These times drive the
            // TransitionPosition and TransitionAlpha values that Draw reads.
            this.TransitionOnTime = TimeSpan.FromSeconds(1);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
            
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Update the screen
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

        }   // End of Update


        /// <summary>
        /// Handles the input of the menu
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputState input)
        {
            // The checks run in a fixed order and each one returns, so at most one action fires
            // per frame. If Quit and Continue are both pressed, Quit wins.
            if (input.MenuQuit)
            {
                this.OnQuitScreen();
                return;
            }
            else if (input.MenuContinue)
            {
                this.OnContinue();
                return;
            }
            else if (input.MenuBack)
            {
                this.OnBack();
                return;
            }
            else if (input.MenuCancel)
            {
                this.OnCancel();
                return;
            }
           
        }   // End of HandleInput
        #endregion

        #region Handle Input



        /// <summary>
        /// Event handler for when continue is selected
        /// </summary>
        protected override void OnContinue()
        {
            // The same owner is passed to the next page, so the whole chain of help pages reports
            // back to one screen.
            Sound.Play("ButtonClick1");

            // Exit this screen
            ExitScreen();

            // Go to the next menu
            this.ScreenManager.AddScreen(new Help4Screen(this.ScreenManager, this.ParentScreen));

        }   // End of OnContinue


        /// <summary>
        /// Overrides the base class OnBack event handler
        /// </summary>
        protected override void OnBack()
        {
            Sound.Play("ButtonClick1");

            // Exit this screen
            ExitScreen();

            // GO to the previous menu
            this.ScreenManager.AddScreen(new Help2Screen(this.ScreenManager, this.ParentScreen));

        }   // End of OnBack

        protected override void OnQuitScreen()
        {
            Sound.Play("ButtonClick1");

            // Exit this screen
            ExitScreen();

            // After this page closes, the owner's GoBack takes over. Quit and Cancel behave the
            // same way.
            this.ParentScreen.GoBack();
        }


        protected override void OnCancel()
        {
            Sound.Play("ButtonClick1");

            // Exit this screen
            ExitScreen();

            this.ParentScreen.GoBack();
        }

        #endregion

        #region Unload Contents

        public override void UnloadContent()
        {
            // This only drops the reference. The texture stays with the game's ContentManager,
            // which loaded it.
            this.BackGroundTexture = null;
            
        }   // End of UnloadContent

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            Vector2 offSet = new Vector2(0, 0);

            // Squaring makes the slide ease in. A TransitionPosition of 0.5 gives an offset of
            // 0.25, which is 128 pixels to the right while transitioning off.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 origin = new Vector2(0, 0);

            // Transitioning on shifts the page left, by up to 256 pixels. Every other state shifts
            // it right by up to 512 pixels.
            if (this.ScreenState == ScreenState.TransitionOn)
            {
                offSet.X -= transitionOffset * 256;
                origin.X -= transitionOffset * 256;
            }
            else
            {
                offSet.X += transitionOffset * 512;
                origin.X += transitionOffset * 512;
            }

            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            // The alpha comes from TransitionAlpha, so the page fades at the same time as it
            // slides.
            Color color = Color.White * (TransitionAlpha / 255f);

            // The rectangle always keeps the full viewport size, so the image is stretched to fill
            // the screen and only its X position moves.
            Rectangle backgroundRectangle = new Rectangle(
                         (int)origin.X,
                         (int)origin.Y,
                         viewport.Width,
                         viewport.Height);




            this.ScreenManager.SpriteBatch.Begin();


            this.ScreenManager.SpriteBatch.Draw(BackGroundTexture, backgroundRectangle, color);



            this.ScreenManager.SpriteBatch.End();

        }   // End of Draw

        #endregion
    }
}
