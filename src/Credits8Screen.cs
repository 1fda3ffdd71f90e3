/*
 * Shows one full-screen credits image that slides and fades with the screen transition, then after
 * 5 seconds exits and adds CreditsDedicationScreen with the same manager and parent. Every page
 * shares the parent MainCreditsScreen: each page records itself as the parent's currentScreen when
 * built, exits once the parent's AllScreensOut is true, and on back input exits and calls the
 * parent's GoBack. Pages advance only by the timer, because no input moves them forward.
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
    public class Credits8Screen : MenuScreen
    {
        Texture2D BackGroundTexture;

        MainCreditsScreen ParentScreen;

        float screenDelay;

        /// <summary>
        /// Set before OnContinue so the next page is added only once, even though Update keeps
        /// running while this page transitions off.
        /// </summary>
        bool IsOnBackGround;
        public Credits8Screen()
            : base("")
        {
            StartScreen();
        }
        public Credits8Screen(ScreenManager screenManager, MainCreditsScreen parentScreen)
            : base("")
        {
            ScreenManager = screenManager;
            ParentScreen = parentScreen;
            ParentScreen.currentScreen = this;
            StartScreen();
        }
        private void StartScreen()
        {
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Credits//CreditsScreens8");
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Checked ahead of the timer, so once the parent closes every page, this page queues
            // no further page.
            if (ParentScreen.AllScreensOut == true)
            {
                ExitScreen();
            }
            else
            {

                // Counts every Update from construction, so the 1 s transition on is part of the 5
                // s; at 60 fps the switch comes near frame 300.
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

            ScreenManager.AddScreen(new CreditsDedicationScreen(ScreenManager, ParentScreen));
        }

        protected override void OnBack()
        {
            ExitScreen();
            ParentScreen.GoBack();
        }

        /// <summary>
        /// Only drops the reference; the texture came from the game's shared ContentManager, which
        /// keeps it cached.
        /// </summary>
        public override void UnloadContent()
        {
            BackGroundTexture = null;
        }
        public override void Draw(GameTime gameTime)
        {
            Vector2 position = new Vector2(0.0f, 0.0f);
            // Squaring eases the slide: at TransitionPosition 0.5 the offset is 0.25, giving 64 px
            // to the left while entering and 128 px to the right while leaving.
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

            // The image is stretched to the viewport size and shifted only horizontally by the
            // transition offset.
            Rectangle backgroundRectangle = new Rectangle((int)backgroundPosition.X, (int)backgroundPosition.Y, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();

            ScreenManager.SpriteBatch.Draw(BackGroundTexture, backgroundRectangle, color);

            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);

        }
    }
}
