/*
 * Shows one page of the self-running credits sequence as a full-screen image. It counts elapsed
 * game time and, after five seconds, closes itself and pushes the next credits page with the same
 * parent. If the parent reports that all screens are out, the page simply exits, and the back
 * button closes it and asks the parent to go back.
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

    public class Credits3Screen : MenuScreen
    {

        Texture2D BackGroundTexture; 
        private MainCreditsScreen ParentScreen;
        /// <summary>
        /// Seconds this page has been updating, starting from zero for each new page.
        /// </summary>
        private float screenDelay;
        /// <summary>
        /// Latches once the page has advanced, so the five-second check cannot push a second next
        /// page on later frames while this one transitions off.
        /// </summary>
        private bool IsOnBackGround;

        #region Constructor
        public Credits3Screen()
            : base("")
        {
            StartScreen();
        }

        public Credits3Screen(ScreenManager screenManager, MainCreditsScreen parentScreen)
            : base("")
        {
            this.ScreenManager = screenManager;
            ParentScreen = parentScreen;
            ParentScreen.currentScreen = this;
            StartScreen();
        }

        void StartScreen()
        {
            BackGroundTexture = this.ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Credits//CreditsScreens3");

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }
        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // This is checked before the timer, so a parent shutdown takes priority over
            // auto-advance.
            if (ParentScreen.AllScreensOut)
            {
                ExitScreen();
            }
            else
            {
                // Frame time accumulates here. At 60 frames a second each step adds about 0.0167
                // s, so the page advances after roughly 300 frames.
                screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (screenDelay >= 5.0f && !IsOnBackGround)
                {
                    IsOnBackGround = true;
                    OnContinue();
                }
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #region Handle Input
        public override void HandleInput(InputState input)
        {
            // Only back is read, so moving forward is left entirely to the timer.
            if (input.MenuBack)
            {
                OnBack();
            }
        }
        #endregion

        #region Menu Events

        protected override void OnContinue()
        {
            ExitScreen();

            // The sequence is fixed: page 3 always leads to page 4.
            this.ScreenManager.AddScreen(new Credits4Screen(this.ScreenManager, ParentScreen));
        }

        protected override void OnBack()
        {
            ExitScreen();
            ParentScreen.GoBack();
        }

        #endregion

        public override void UnloadContent()
        {
            BackGroundTexture = null;
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 position = new Vector2(0, 0);

            // The slide rule matches the other pages: a position of 0.5 gives 0.25, which is 64 px
            // left while coming on and 128 px right otherwise.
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
            Color color = Color.White * (TransitionAlpha / 255f);
            Rectangle rect = new Rectangle((int)titlePos.X, (int)titlePos.Y, viewport.Width, viewport.Height);

            this.ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, color);

            this.ScreenManager.SpriteBatch.End();
            // The base draw runs after this batch ends, so anything it draws lands on top of the
            // background.
            base.Draw(gameTime);
        }
    }
}
