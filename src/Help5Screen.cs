/*
 * Shows one page of the paged help sequence as a single image filling the viewport. Turning the
 * page closes this screen and pushes the next or previous page, passing on the same parent help
 * screen. Each page registers itself as the parent's current screen when built, and quit or cancel
 * closes the page and asks the parent to go back.
 */
namespace Seltano
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Design;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using Seltano.HelperClasses;
    using Seltano.Sounds;
    using Microsoft.Xna.Framework.Input;

    public class Help5Screen : MenuScreen
    {

        Texture2D BackGroundTexture;
        /// <summary>
        /// All pages share this parent, so the sequence always reports its current page and returns
        /// to the same place.
        /// </summary>
        private MainHelpScreen ParentScreen;

        #region Constructor
        public Help5Screen()
            : base("")
        {
            StartScreen();
        }

        public Help5Screen(ScreenManager screenManager, MainHelpScreen parentScreen)
            : base("")
        {
            this.ScreenManager = screenManager;
            ParentScreen = parentScreen;
            // Marks this page as the one the help sequence is currently showing.
            ParentScreen.currentScreen = this;
            StartScreen();
        }

        void StartScreen()
        {
            // The screen manager must already be assigned here, because the texture is loaded
            // through its game's content manager.
            BackGroundTexture = this.ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Help//HelpScreens5");

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #region Handle Input
        public override void HandleInput(InputState input)
        {
            // One command is handled per frame, in the order quit, continue, back, cancel; up,
            // down and select are not read here.
            if(input.MenuQuit)
            {
                OnQuitScreen();
            }
            else if (input.MenuContinue)
            {
                OnContinue();
            }
            else if (input.MenuBack)
            {
                OnBack();
            }
            else if(input.MenuCancel)
            {
                OnCancel();
            }
        }
        #endregion

        #region Menu Events

        protected override void OnContinue()
        {
            Sound.Play("ButtonClick1");

            this.ExitScreen();

            // The page order is fixed: continue always leads to page 6 and back to page 4, with
            // the same parent.
            this.ScreenManager.AddScreen(new Help6Screen(this.ScreenManager, ParentScreen));
        }

        protected override void OnBack()
        {
            Sound.Play("ButtonClick1");
            ExitScreen();
            this.ScreenManager.AddScreen(new Help4Screen(this.ScreenManager, ParentScreen));
        }

        protected override void OnQuitScreen()
        {
            Sound.Play("ButtonClick1");
            ExitScreen();
            // Quit and cancel behave the same: close the page and hand control back to the parent
            // help screen.
            ParentScreen.GoBack();
        }

        protected override void OnCancel()
        {
            Sound.Play("ButtonClick1");
            ExitScreen();
            ParentScreen.GoBack();
        }

        #endregion

        public override void UnloadContent()
        {
            // This only drops the reference, and the texture stays with the content manager that
            // loaded it.
            BackGroundTexture = null;
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 position = new Vector2(0, 0);

            // The squared transition position drives the slide. At 0.5 the image sits 64 px left
            // while coming on and 128 px right while going off.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 titlePos = new Vector2(0, 0);

            if (ScreenState == ScreenState.TransitionOn)
            {
                position.X -= transitionOffset * 256;
                titlePos.X -= transitionOffset * 256;
            }
            else
            {
                position.X += transitionOffset * 512;
                titlePos.X += transitionOffset * 512;
            }

            this.ScreenManager.SpriteBatch.Begin();

            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            // TransitionAlpha fades the image in and out along with the slide.
            Color color = Color.White * (TransitionAlpha / 255f);
            // The image is stretched to the full viewport size, whatever its own dimensions.
            Rectangle rect = new Rectangle((int)titlePos.X, (int)titlePos.Y, viewport.Width, viewport.Height);

            this.ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, color);

            this.ScreenManager.SpriteBatch.End();
        }
    }
}
