/*
 * Displays the first credits page as a full-viewport image that slides and fades with its
 * transition, then after 5 seconds exits and adds Credits2Screen with the same manager and parent.
 * Every page shares one MainCreditsScreen: construction registers the page as the parent's
 * currentScreen, a true AllScreensOut closes the page from Update, and back input exits the page
 * and calls the parent's GoBack. No input moves forward; the timer alone advances the chain.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Seltano.GameLogic;
using Seltano.HelperClasses;
namespace Seltano
{
    public class Credits1Screen : MenuScreen
    {
        Texture2D BackGroundTexture;

        MainCreditsScreen ParentScreen;

        float screenDelay;

        /// <summary>
        /// Latches the timed advance so Credits2Screen is added only once while this page keeps
        /// updating during its exit.
        /// </summary>
        bool IsOnBackGround;
        public Credits1Screen()
            : base("")
        {
            StartScreen();
        }
        public Credits1Screen(ScreenManager screenManager, MainCreditsScreen parentScreen)
            : base("")
        {
            ScreenManager = screenManager;
            ParentScreen = parentScreen;
            ParentScreen.currentScreen = this;
            StartScreen();
        }
        private void StartScreen()
        {
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Credits//CreditsScreens1");
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Tested before the timer, so once the parent closes all pages, this page adds no next
            // page.
            if (ParentScreen.AllScreensOut == true)
            {
                ExitScreen();
            }
            else
            {

                // Time starts at construction and includes the 1 s transition on; the switch lands
                // after about 300 frames at 60 fps.
                screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (screenDelay >= 5f && IsOnBackGround == false)
                {
                    IsOnBackGround = true;
                    OnContinue();
                }
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            if (input.MenuBack) OnBack();
        }

        protected override void OnContinue()
        {
            ExitScreen();

            ScreenManager.AddScreen(new Credits2Screen(ScreenManager, ParentScreen));
        }

        protected override void OnBack()
        {
            ExitScreen();
            ParentScreen.GoBack();
        }

        public override void UnloadContent()
        {
            // Releases only the reference; the texture stays cached in the game's shared
            // ContentManager.
            BackGroundTexture = null;
        }
        public override void Draw(GameTime gameTime)
        {
            Vector2 position = new Vector2(0.0f, 0.0f);
            // The offset grows with the square of TransitionPosition: at 0.5 the image sits 64 px
            // left when entering and 128 px right when leaving.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 backgroundPosition = new Vector2(0, 0);

            if (ScreenState == ScreenState.TransitionOn)
            {
                position.X -= transitionOffset * 256f;
                backgroundPosition.X -= transitionOffset * 256f;
            }
            else
            {
                position.X += transitionOffset * 512f;
                backgroundPosition.X += transitionOffset * 512f;
            }

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Color color = Color.White * (TransitionAlpha / 255f);

            Rectangle backgroundRectangle = new Rectangle((int)backgroundPosition.X, (int)backgroundPosition.Y, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();

            ScreenManager.SpriteBatch.Draw(BackGroundTexture, backgroundRectangle, color);

            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);

        }
    }
}
