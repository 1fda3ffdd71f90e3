/*
 * The fourth page of the self-running credits sequence: after five seconds it closes itself and
 * pushes the fifth page with the same parent; back closes it and asks the parent to go back.
 */
namespace Seltano
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using Seltano.HelperClasses;

    public class Credits4Screen : MenuScreen
    {
        Texture2D BackGroundTexture;
        private MainCreditsScreen ParentScreen;
        /// <summary>
        /// Seconds counted up in Update since this page was made; the timed advance reads it
        /// against five.
        /// </summary>
        private float screenDelay;
        /// <summary>
        /// Set when the timed advance fires, because screenDelay keeps growing during the exit
        /// transition and would otherwise push a new page on every later update.
        /// </summary>
        private bool IsOnBackGround;

        #region Constructor
        public Credits4Screen(ScreenManager screenManager, MainCreditsScreen parentScreen)
            : base("")
        {
            this.ScreenManager = screenManager;
            ParentScreen = parentScreen;
            ParentScreen.currentScreen = this;
            BackGroundTexture = this.ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Credits//CreditsScreens4");

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }
        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Once the parent reports AllScreensOut, the page exits and its timer stops counting.
            if (ParentScreen.AllScreensOut)
            {
                ExitScreen();
            }
            else
            {
                screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // At 60 updates a second each adds about 0.0167, so the test first passes around
                // the 300th update.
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
            // Only back is handled here, so this page moves forward by its timer alone.
            if (input.MenuBack)
            {
                OnBack();
            }
        }
        #endregion

        #region Menu Events

        protected override void OnContinue()
        {
            // The exit starts before the fifth page is added, so the two pages overlap through
            // their one-second transitions.
            ExitScreen();
            this.ScreenManager.AddScreen(new Credits5Screen(this.ScreenManager, ParentScreen));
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
            // Squaring eases the slide: at position 0.5 the offset is 0.25, moving the picture 64
            // pixels left while it comes on, or 128 right while it goes off.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 titlePos = new Vector2(0, 0);

            if (ScreenState == ScreenState.TransitionOn)
                titlePos.X -= transitionOffset * 256;
            else
                titlePos.X += transitionOffset * 512;

            this.ScreenManager.SpriteBatch.Begin();

            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            Color color = Color.White * (TransitionAlpha / 255f);
            // The texture is stretched over the whole viewport and shifted only sideways.
            Rectangle rect = new Rectangle((int)titlePos.X, (int)titlePos.Y, viewport.Width, viewport.Height);

            this.ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, color);

            this.ScreenManager.SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
