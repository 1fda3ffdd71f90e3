/*
 * Shows a full-screen closing image for up to ten seconds, then unloads every screen and exits the
 * game. Update counts down ExitDelay and, in trial mode, hands over to a QuitBuyGameScreen
 * instead. HandleInput lets Back return to the main menu, and the buy-game input exits at once.
 * isKilled makes the trial and timed endings start at most once, and makes HandleInput ignore
 * input after either of them or Back.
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

    public class QuitFullGameScreen : MenuScreen
    {
        #region Fields
        Texture2D BackGroundTexture;
        /// <summary>
        /// Seconds left before the game exits on its own. At 60 frames a second, each about 0.0167
        /// s, it runs out after roughly 600 updates.
        /// </summary>
        float ExitDelay = 10;
        private bool GuideWasPressed = false;
        bool isKilled = false;
        #endregion

        #region Initialization
        public QuitFullGameScreen(ScreenManager screenManager)
            : base("")
        {
            ScreenManager = screenManager;
            StartScreen();
        }
        void StartScreen()
        {
            //Assign background
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "QuitFullGameScreens");
            TransitionOnTime = TimeSpan.FromSeconds(2.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);            
        }
        #endregion

        #region Handle Input

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            float elapsedseconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            ExitDelay -= elapsedseconds;

            if (ExitDelay > 0)
            {

                base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if ( GuideWasPressed && !Guide.IsVisible)
                {
                    GuideWasPressed = false;
                    base.Update(gameTime, false, false);
                }


                // Checked every frame while the delay runs, so a trial session switches to the buy
                // screen on the first such update, and isKilled stops it repeating.
                if (Guide.IsTrialMode && !isKilled)
                {
                    isKilled = true;                    
                    OnSwitchToTrialGameScreen();
                }

            }
            else if (!isKilled)
            {
                isKilled = true;
                ConfirmExitScreen();
            }
        }

        
        public override void HandleInput(InputState input)
        {
         if(!isKilled)
            {
                if (input.MenuBack)
                {
                    OnBack();
                }

                // Not in an else branch: if Back and buy arrive in the same call, OnBack runs and
                // the exit still follows, since isKilled is checked only once above.
                if (input.MenuBuyGame)
                {
                    ConfirmExitScreen();
                }
            }
        }
        #endregion

        #region Handle Action Functions

        protected override void OnBack()
        {
            isKilled = true;
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
            Sound.Play("ButtonClick1");
            ExitScreen();
            // Rebuilds the menu through LoadingScreen, pairing a new BackgroundScreen with a new
            // MainMenuScreen instead of returning to earlier instances.
            LoadingScreen.Load(ScreenManager, false, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(false) });
        }


        /// <summary>
        /// Closes this screen and shows the buy game screen for the trial version.
        /// </summary>
        protected void OnSwitchToTrialGameScreen()
        {                          
            ExitScreen();
            ScreenManager.AddScreen( new QuitBuyGameScreen(ScreenManager));
        }

        #endregion

        #region Draw

        public override void UnloadContent()
        {
            BackGroundTexture = null;
        }

        #region Display A Message Asking Questions
        /// <summary>
        /// Only plays the click; it changes no screen state.
        /// </summary>
        void ConfirmMessageBoxCancelled(object sender, EventArgs e)
        {
            Sounds.Sound.Play("ButtonClick1");
        }
        #endregion

        /// <summary>
        ///   Exits the game
        /// </summary>
        void ConfirmExitScreen()
        {
            LoadingScreen.UnLoadAll(ScreenManager);
            ScreenManager.Game.Exit();
        }
        public override void Draw(GameTime gameTime)
        {
            // Unlike the help pages there is no slide: the image stays at the origin and only
            // fades with TransitionAlpha.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Color color = Color.White * (TransitionAlpha / 255f);
            Rectangle PanelRectangle = new Rectangle(0, 0, viewport.Width, viewport.Height);
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, PanelRectangle, color);
            ScreenManager.SpriteBatch.End();
        }
        #endregion
    }
}
