/*
 * Shows the last image of a help sequence stretched over the viewport, sliding and fading in over
 * one second and out over half a second. Input decides the next step: continue, quit and cancel
 * each play a click, exit this screen and call the MainHelpScreen parent's GoBack, while back
 * exits and adds a Help6bScreen built with the same ScreenManager and parent. The constructor that
 * takes the parent registers this screen as the parent's currentScreen before loading the texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.Sounds;


namespace Seltano
{
    /// <summary>
    /// The help screen for the game.
    /// </summary>
    public class Help7Screen : MenuScreen
    {
        Texture2D BackGroundTexture;

        MainHelpScreen ParentScreen;

        public Help7Screen()
            : base("")
        {
            StartScreen();
        }

        public Help7Screen(ScreenManager screenManager, MainHelpScreen parentScreen)
            : base("")
        {
            // Must be set before StartScreen runs, because StartScreen loads the texture through
            // ScreenManager.Game.Content.
            ScreenManager = screenManager;
            ParentScreen = parentScreen;
            ParentScreen.currentScreen = this;
            StartScreen();
        }

        void StartScreen()
        {
            //Load the background texture
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Help//HelpScreens7");

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            // The off time is half the on time, so the slide out finishes twice as fast as the
            // slide in.
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Adds nothing of its own; this screen only moves on through HandleInput.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            // Checks run in a fixed order and each branch returns, so at most one action fires per
            // call: if quit and continue are both reported, quit wins.
            if (input.MenuQuit)
            {
                OnQuitScreen();
                return;
            }
            if (input.MenuContinue)
            {
                OnContinue();
                return;
            }
            if (input.MenuBack)
            {
                OnBack();
                return;
            }
            if (input.MenuCancel)
            {
                OnCancel();
            }
        }

        /// <summary>
        /// Event handler for when the Continue menu entry is selected.
        /// </summary>
        protected override void OnContinue()
        {
            Seltano.Sounds.Sound.Play("ButtonClick1");
            ExitScreen();
            ParentScreen.GoBack();
        }

        protected override void OnBack()
        {
            Seltano.Sounds.Sound.Play("ButtonClick1");
            ExitScreen();
            // Steps backward in the sequence by adding the Help6bScreen page built with the same
            // manager and parent.
            ScreenManager.AddScreen(new Help6bScreen(ScreenManager, ParentScreen));
        }

        protected override void OnQuitScreen()
        {
            Sound.Play("ButtonClick1");

            ExitScreen();
            ParentScreen.GoBack();
        }

        /// <summary>
        /// Event handler for when the Cancel menu entry is selected.
        /// </summary>
        protected override void OnCancel()
        {
            Sound.Play("ButtonClick1");

            ExitScreen();
            ParentScreen.GoBack();
        }




        public override void UnloadContent()
        {
            //Unload the background texture
            BackGroundTexture = null;
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Vector2 position = new Vector2(0, 0);
            // Squared ease: a TransitionPosition of 0.5 gives 0.25, moving the image 64 pixels
            // left while transitioning on and 128 pixels right otherwise.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 backgroundPosition = new Vector2(0f, 0f);

            if (ScreenState == ScreenState.TransitionOn)
            {
                position.X -= transitionOffset * 256;
                backgroundPosition.X -= transitionOffset * 256;
            }
            else
            {
                position.X += transitionOffset * 512;
                backgroundPosition.X += transitionOffset * 512;
            }

            // Draw the background
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // The fade tint is white scaled by TransitionAlpha divided by 255; the rectangle's
            // width and height always match the viewport, so only its X shifts.
            Color fadeColor = Color.White * (TransitionAlpha / 255f);
            Rectangle backgroundRectangle =
                new Rectangle((int)backgroundPosition.X, (int)backgroundPosition.Y, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();

            ScreenManager.SpriteBatch.Draw(BackGroundTexture, backgroundRectangle, fadeColor);

            ScreenManager.SpriteBatch.End();
        }

    }
}
