/*
 * Shows the second credits page as a full-screen image that slides and fades in over one second,
 * then after five seconds exits and adds Credits3Screen. The MainCreditsScreen parent is passed on
 * to that next page, so the whole credits sequence shares one parent. Each frame the parent's
 * AllScreensOut can close this page early. MenuBack leaves the sequence through the parent's
 * GoBack.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano
{
    public class Credits2Screen : MenuScreen
    {
        Texture2D BackGroundTexture;

        MainCreditsScreen ParentScreen;

        /// <summary>
        /// Seconds added up in Update while the parent's AllScreensOut is false, then compared with
        /// the five-second page length.
        /// </summary>
        float screenDelay;

        /// <summary>
        /// Set once the five-second mark is reached, so OnContinue and the Credits3Screen it adds
        /// run only once even though Update keeps running during the exit transition.
        /// </summary>
        bool IsOnBackGround = false;

        public Credits2Screen()
            : base("")
        {
            StartScreen();
        }

        public Credits2Screen(ScreenManager screenManager, MainCreditsScreen parentScreen)
            : base("")
        {
            // ScreenManager is set before StartScreen because the texture is loaded through
            // ScreenManager.Game.Content.
            this.ScreenManager = screenManager;
            ParentScreen = parentScreen;
            // Records this page as the parent's currentScreen before any content is loaded.
            ParentScreen.currentScreen = this;
            StartScreen();
        }

        void StartScreen()
        {
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Credits//CreditsScreens2");

            TransitionOnTime = System.TimeSpan.FromSeconds(1.0f);
            TransitionOffTime = System.TimeSpan.FromSeconds(1.0f);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (ParentScreen.AllScreensOut)
            {
                ExitScreen();
            }
            else
            {
                screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (screenDelay >= 5f && !IsOnBackGround)
                {
                    IsOnBackGround = true;
                    OnContinue();
                }
            }
            
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {            
            if (input.MenuBack)
            {
                OnBack();
            }
        }


        protected override void OnContinue()
        {
            ExitScreen();
            ScreenManager.AddScreen(new Credits3Screen(this.ScreenManager, ParentScreen));
        }

        protected override void OnBack()
        {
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
            // Squaring eases the slide: at TransitionPosition 0.5 the factor is 0.25, a 64-pixel
            // shift left while transitioning on or 128 pixels right otherwise.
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
            // TransitionAlpha divided by 255 becomes a multiplier on white, so the image fades
            // along with the transition.
            Color tintColour = Color.White * (TransitionAlpha / 255f);

            Rectangle rect = new Rectangle((int)textPos.X, (int)textPos.Y, viewport.Width, viewport.Height);
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, tintColour);
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
