/*
 * Shows one of five game mode panels and lets the player cycle through them before confirming. The
 * starting index comes from the static BackgroundScreen.ModeIndex and is written back there when
 * content is unloaded, so the choice carries over between visits. The screen registers itself as
 * the parent PlayOptionsMenuScreen's current screen. Every exit path closes it and then asks that
 * parent to go forward or back.
 */
namespace Seltano
{
    #region Using Statements
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Storage;
    using Seltano.Sounds;
    using Seltano.HelperClasses;
    #endregion

    public class GameModeSelectionScreen : MenuScreen
    {
        #region Fields
        Texture2D[] GameModeOptionTextures;
        int modeIndex;
        private PlayOptionsMenuScreen ParentScreen;
        #endregion

        #region Initialization
        public GameModeSelectionScreen()
            : base("")
        {
                        
            StartScreen();
        }


        public GameModeSelectionScreen(ScreenManager screenManager, PlayOptionsMenuScreen parentScreen)
            : base("")
        {
            ScreenManager = screenManager;
            ParentScreen = parentScreen;

            //Register yourself with parent screen
            ParentScreen.currentScreen = this;
            modeIndex = BackgroundScreen.ModeIndex;
            StartScreen();
        }


        void StartScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);            
        }
        #endregion

        #region Handle Input
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            if (input.MenuContinue)
            {
                OnContinue();
            }
            else if (input.MenuBack)
            {
                OnBack();
            }
            else if (input.MenuCancel)
            {
                OnCancel();
            }

            // Checked separately from the chain above, so a toggle and a continue in the same
            // frame both take effect.
            if (input.MenuToggle)
            {
                // Wraps through indices 0 to 4, so from 4 the next toggle returns to 0.
                // ScreenManager.GameModeOptionTextures must hold at least five textures, since
                // Draw indexes it with this value.
                modeIndex = (modeIndex + 1) % 5;

                Sound.Play("MenuShift");
            }
        }


        #endregion

        #region Handle Action Functions

        protected override void OnContinue()
        {
            ExitScreen();

            ParentScreen.GoForward();            
        }
        protected override void OnBack()
        {
            ExitScreen();

            ParentScreen.GoBack();            
        }
        protected override void OnQuitScreen()
        {
            ExitScreen();
            ParentScreen.GoBack();            
        }

        protected override void OnCancel()
        {
            ExitScreen();
            ParentScreen.GoBack();            
        }
        #endregion

        #region Draw
        public override void UnloadContent()
        {
            GameModeOptionTextures = null;
            // Saving here means the index that survives is whatever was selected when the screen
            // unloads its content.
            BackgroundScreen.ModeIndex = modeIndex;
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 moveleft = new Vector2(0, 0);
            // Squaring TransitionPosition eases the slide. At 0.5 the offset is 0.25, so the panel
            // sits 64 px left while transitioning on and 128 px right while transitioning off; at
            // 0 it is in place.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 position = new Vector2(0, 0);

            if (ScreenState == ScreenState.TransitionOn)
            {
                moveleft.X = moveleft.X - transitionOffset * 256;
                position.X = position.X - transitionOffset * 256;
            }
            else
            {
                moveleft.X = moveleft.X + transitionOffset * 512;
                position.X = position.X + transitionOffset * 512;
            }  

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Divides TransitionAlpha by 255 to get a 0 to 1 fade factor for the panel.
            Color color = Color.White * (TransitionAlpha / 255f);
            Rectangle PanelRectangle = new Rectangle((int)position.X, (int)position.Y, viewport.Width, viewport.Height);
            ScreenManager.SpriteBatch.Begin();
            // The panel texture is taken from ScreenManager's shared array by the current mode
            // index and stretched over the whole viewport.
            ScreenManager.SpriteBatch.Draw(ScreenManager.GameModeOptionTextures[modeIndex], PanelRectangle, color);            
            ScreenManager.SpriteBatch.End();
        }
        #endregion
    }
}
