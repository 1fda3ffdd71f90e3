/*
 * The location-choice screen. It slides its background in, and half a second after it starts
 * updating it opens GameLocationSelectionScreen on top of itself, passing itself along. Back and
 * cancel return to PlayOptionsMenuScreen, quit returns to the main menu, and GoBack lets the child
 * screen close currentScreen and then take the back path. The flags isKilled and IsOnBackGround
 * keep the selection screen from opening more than once, and from opening after the screen has
 * begun to leave.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Seltano.Sounds;
using Seltano.GameLogic;

namespace Seltano
{
    public class PlayLocationsMenuScreen : MenuScreen
    {
        private Texture2D PlayLocationBackGroundTexture;
        public GameScreen currentScreen;
        public GameScreen nextScreen;
        /// <summary>
        /// Seconds since the first update, used for the delayed opening of the selection screen.
        /// </summary>
        private float screenDelay;

        public PlayLocationsMenuScreen()
            : base("")
        {
            // All three constructors share StartScreen, which sets a 0.3 s transition in and a 1 s
            // transition out; the third also attaches a ScreenManager before that.
            StartScreen(false);
        }
        public PlayLocationsMenuScreen(bool IsSoundFired)
            : base("")
        {
            StartScreen(IsSoundFired);
        }
        public PlayLocationsMenuScreen(bool IsSoundFired, ScreenManager screenManager)
            : base("")
        {
            this.ScreenManager = screenManager;
            StartScreen(IsSoundFired);
        }

        private void StartScreen(bool isSoundFired)
        {
            TransitionOnTime = TimeSpan.FromSeconds(.30f);
            TransitionOffTime = TimeSpan.FromSeconds(1.00f);
        }

        private bool IsOnBackGround = false;
        private bool isKilled = false;
        public GameLevels ChosenLevel; 

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // At 60 frames a second each frame adds about 0.0167, so after about 30 frames the
            // delay reaches 0.5 and OnContinue runs. IsOnBackGround then blocks it from running
            // again.
            if (screenDelay >= .5 && IsOnBackGround == false && isKilled == false)
            {
                IsOnBackGround = true;
                OnContinue();
            }
            // Wraps the counter at 5000 s so the float stays bounded; after a wrap the two flags
            // still stop a second opening.
            if (screenDelay >= 5000f)
                screenDelay = 0f;

            // Passes false for the covered flag, so the base update is always told nothing covers
            // this screen, even while the selection screen sits on top.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void HandleInput(InputState input)
        {
            // The checks run in this order, so a quit input that frame blocks continue, back and
            // cancel.
            if (input.MenuQuit == true)
            {
                OnQuitScreen();
                return;
            }
            else
                if (input.MenuContinue)
                {
                    OnContinue();
                    return;
                }
                else
                    if (input.MenuBack)
                    {
                        OnBack();
                        return;
                    }
                    else
                        if (input.MenuCancel)
                        {
                            OnCancel();
                        }
        }
        protected override void OnContinue()
        {
            // Passing this lets that screen call GoBack; the flag keeps Update from opening a second
            // one after a Continue press.
            IsOnBackGround = true;
            ScreenManager.AddScreen(new GameLocationSelectionScreen(ScreenManager, this));
        }

        protected override void OnQuitScreen()
        {
            isKilled = true;
            Sound.Play("ButtonClick1");
            this.ExitScreen();
            this.ScreenManager.AddScreen(new MainMenuScreen(true));
        }

        public void GoBack()
        {
            // currentScreen must be set before GoBack is called. It is removed only if it is not
            // already exiting, so it is never removed twice.
            if (!currentScreen.IsExiting)
            {
                this.ScreenManager.RemoveScreen(currentScreen);
            }
            OnBack();
        }

        protected override void OnBack()
        {
            // isKilled is set first so that Update cannot open the selection screen again while
            // this screen transitions off.
            isKilled = true;
            Sound.Play("ButtonClick1");
            this.ExitScreen();
            this.ScreenManager.AddScreen(new PlayOptionsMenuScreen(true, this.ScreenManager));
        }

        protected override void OnCancel()
        {
            isKilled = true;

            Sound.Play("ButtonClick1");
            this.ExitScreen();
            this.ScreenManager.AddScreen(new PlayOptionsMenuScreen(true, this.ScreenManager));
        }

        public override void UnloadContent()
        {
            // Clears only the local field; Draw uses the ScreenManager's texture, which stays
            // loaded.
            PlayLocationBackGroundTexture = null;
        }

        /// <summary>
        /// Pannels gets in from left, on back it goes to right
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            Vector2 menuPannelPosition = new Vector2(0f, 0f);
            // Squaring the transition position eases the slide. At position 0.5 the offset is
            // 0.25, so the background sits 64 px left while entering and 128 px right while
            // leaving.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 texturePosition = new Vector2(0f, 0f);
            if (ScreenState == ScreenState.TransitionOn)
            {
                menuPannelPosition.X -= transitionOffset * 256;
                texturePosition.X -= transitionOffset * 256;
            }
            else
            {
                menuPannelPosition.X += transitionOffset * 512f;
                texturePosition.X += transitionOffset * 512;
            }
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Sets a Color to the specified R(red), G(green), B(blue), and A(alpha) components.
            Color color = Color.White * (TransitionAlpha / 255f);

            Rectangle fullscreen = new Rectangle((int)texturePosition.X, (int)texturePosition.Y,
                                    viewport.Width, viewport.Height);

            // Begin sprite draw
            ScreenManager.SpriteBatch.Begin();

            // Draw the background rectangle.
            ScreenManager.SpriteBatch.Draw(ScreenManager.PlayLocationBackGroundTexture,
                             fullscreen,
                               color);

            // End sprite draw
            ScreenManager.SpriteBatch.End();
        }
    }
}
