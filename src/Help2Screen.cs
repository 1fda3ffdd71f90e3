/*
 * Shows one help page as a full-screen image that slides and fades with its transitions. Continue
 * replaces it with a Help3Screen and Back with a Help1Screen. Each is built with the same
 * ScreenManager and MainHelpScreen, so the new page re-registers itself as the parent's current
 * screen. Quitting or cancelling closes the page and hands control back to the parent via GoBack.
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

    public class Help2Screen : MenuScreen
    {
        #region Fields
        Texture2D BackGroundTexture;
        private MainHelpScreen ParentScreen;
        #endregion

        #region Initialization
        public Help2Screen()
            : base("")
        {
            StartScreen();
        }
        public Help2Screen(ScreenManager screenManager, MainHelpScreen parentScreen)
            : base("")
        {
            ScreenManager = screenManager;
            ParentScreen = parentScreen;

            //Register yourself with parent screen
            ParentScreen.currentScreen = this;
            // StartScreen loads the background through ScreenManager.Game.Content, so it has to
            // run after ScreenManager is assigned.
            StartScreen();
        }
        void StartScreen()
        {
            //Assign background
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Help//HelpScreens2");
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);            
        }
        #endregion

        #region Handle Input
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {
            // Only one action runs per call, in the priority order quit, continue, back, cancel,
            // so a quit pressed together with continue wins.
            if (input.MenuQuit)
            {
                // exit all the help screens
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
            else if (input.MenuCancel)
            {
                OnCancel();
            }
        }

        #endregion

        #region Handle Action Functions

        protected override void OnContinue()
        {
            Sound.Play("ButtonClick1");
            // Each step builds a fresh page instance that loads its own background; nothing from
            // this page is carried over except the shared ParentScreen.
            ExitScreen();            
            
            ScreenManager.AddScreen(new Help3Screen(ScreenManager, ParentScreen));
        }
        protected override void OnBack()
        {
            Sound.Play("ButtonClick1");
            ExitScreen();
            
            ScreenManager.AddScreen(new Help1Screen(ScreenManager, ParentScreen));
        }
        protected override void OnQuitScreen()
        {
            Sound.Play("ButtonClick1");
            ExitScreen();
            // Quit and cancel behave the same: no new page is added, and the parent decides where
            // to go next.
            ParentScreen.GoBack();            
        }

        protected override void OnCancel()
        {
            Sound.Play("ButtonClick1");
            ExitScreen();
            ParentScreen.GoBack();            
        }
        #endregion

        #region Draw
        public override void UnloadContent()
        {
            // Only drops the reference; the texture itself stays with the ContentManager that
            // loaded it.
            BackGroundTexture = null;
        }

        public override void Draw(GameTime gameTime)
        {


            Vector2 moveleft = new Vector2(0, 0);
            // Example: at TransitionPosition 0.5 the squared offset is 0.25, placing the page 64
            // px left while transitioning on or 128 px right while transitioning off.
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

            // Scales White by TransitionAlpha over 255, so the page fades in step with the
            // transition.
            Color color = Color.White * (TransitionAlpha / 255f);
            Rectangle PanelRectangle = new Rectangle((int)position.X, (int)position.Y, viewport.Width, viewport.Height);
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, PanelRectangle, color);            
            ScreenManager.SpriteBatch.End();
        }
        #endregion
    }
}
