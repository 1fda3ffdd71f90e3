/*
 * Shows the fourth help page as a full-screen image and lets the player step to the pages next to
 * it. Continue opens Help5Screen, back opens Help3Screen, and quit or cancel leave through the
 * shared MainHelpScreen parent's GoBack. Each new page gets the same ScreenManager and parent, so
 * the parent stays the common owner while pages replace one another. Each action plays
 * ButtonClick1 and calls ExitScreen before the next screen is added. The image slides and fades in
 * over one second and leaves over half a second.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano
{
    public class Help4Screen : MenuScreen
    {
        Texture2D BackGroundTexture;

        MainHelpScreen ParentScreen;

        public Help4Screen()
            : base("")
        {
            StartScreen();
        }

        public Help4Screen(ScreenManager screenManager, MainHelpScreen parentScreen)
            : base("")
        {
            this.ScreenManager = screenManager;
            ParentScreen = parentScreen;
            // Records this page as the parent's currentScreen before the texture is loaded.
            ParentScreen.currentScreen = this;
            StartScreen();
        }

        void StartScreen()
        {
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Help//HelpScreens4");

            TransitionOnTime = System.TimeSpan.FromSeconds(1.0f);
            TransitionOffTime = System.TimeSpan.FromSeconds(0.5f);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            // The checks are ordered, so if several inputs are set in one frame only the first
            // match acts: quit beats continue, continue beats back, and back beats cancel.
            if (input.MenuQuit)
            {
                OnQuitScreen();
            }
            else if (input.MenuContinue)
            {
                OnContinue();
            }
            else  if (input.MenuBack)
            {
                OnBack();
            }
            else if (input.MenuCancel)
            {
                OnCancel();
            }
        }


        protected override void OnContinue()
        {
            Sounds.Sound.Play("ButtonClick1");
            ExitScreen();
            ScreenManager.AddScreen(new Help5Screen(this.ScreenManager, ParentScreen));
        }



        protected override void OnBack()
        {
            Sounds.Sound.Play("ButtonClick1");
            ExitScreen();
            ScreenManager.AddScreen(new Help3Screen(this.ScreenManager, ParentScreen));
        }

        /// <summary>
        /// Quit and cancel do the same thing: they leave the help pages entirely instead of
        /// stepping to another page.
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

        public override void UnloadContent()
        {
            // Only drops the reference; the texture came from the game's ContentManager and is not
            // disposed here.
            BackGroundTexture = null;
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 bgPos = new Vector2(0, 0);
            // Squared so the slide eases: TransitionPosition 0.2 gives 0.04, about 10 pixels left
            // during TransitionOn or about 20 pixels right otherwise.
            float transition = (float)System.Math.Pow(TransitionPosition, 2);
            Vector2 textPos = new Vector2(0, 0);

            if (ScreenState == ScreenState.TransitionOn)
            {
                bgPos.X -= transition * 256;
                textPos.X -= transition * 256;
            }
            else
            {
                bgPos.X += transition * 512;
                textPos.X += transition * 512;
            }

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // TransitionAlpha divided by 255 scales white, so the image fades as the transition
            // runs.
            Color tintColour = Color.White * (TransitionAlpha / 255f);

            // The rectangle covers the whole viewport and is shifted by the slide offset, so the
            // image is stretched to fill the screen while it moves.
            Rectangle rect = new Rectangle((int)textPos.X, (int)textPos.Y, viewport.Width, viewport.Height);
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, tintColour);
            ScreenManager.SpriteBatch.End();
        }
    }
}
