/*
 * Full-screen trial prompt. Continue offers the full game through the Guide, Back returns to the
 * main menu through a loading screen, and the MenuBuyGame input unloads every screen and quits the
 * game. Update checks Guide.IsTrialMode every frame; the first time the game is no longer a trial,
 * it exits this screen and adds QuitFullGameScreen. When Continue opens the sign-in pane,
 * GuideWasPressed records it so that Update can react once the Guide closes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Seltano.Sounds;
using Seltano.HelperClasses;


namespace Seltano
{
    public class QuitBuyGameScreen : MenuScreen
    {
        Texture2D BackGroundTexture;
        private bool GuideWasPressed;
        /// <summary>
        /// Guards the switch in Update so that QuitFullGameScreen is added only once.
        /// </summary>
        bool isKilled = false;

        #region Initialization

        public QuitBuyGameScreen(ScreenManager screenManager)
            : base("")
        {
            // Assigned first because StartScreen loads the background through
            // ScreenManager.Game.Content.
            ScreenManager = screenManager;
 
            StartScreen();
        }

        void StartScreen()
        {
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "QuitBuyGameScreens");

            // Two-second fade-in. A zero fade-out makes ExitScreen remove the screen immediately;
            // OnBack raises it before exiting.
            TransitionOnTime = TimeSpan.FromSeconds(2.0f);
            TransitionOffTime = TimeSpan.FromSeconds(0.0f);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            float timer = (float)gameTime.ElapsedGameTime.TotalSeconds;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Once the Guide that this screen opened has closed, one extra base Update runs as if
            // nothing covered or focused the screen, which advances its fade-in another step.
            if (GuideWasPressed && (!Guide.IsVisible))
            {
                GuideWasPressed = false;
                base.Update(gameTime, false, false);
            }

            // Runs at most once: after the switch, isKilled keeps later frames from adding further
            // full-game screens.
            if ((!Guide.IsTrialMode) && (!isKilled))
            {
                isKilled = true;
                OnSwitchToFullGameScreen();
            }
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Offers the full game for purchase while in trial mode.
        /// </summary>
        void UnLockFullGameSelected()
        {
             // For the current game screen, you need to check if they purchased the game and unlock it. 
             // If not, the MessageBox will pop up and ask them if they want to purchase.
             
            if (Guide.IsTrialMode)
            {
                // Any exception from the Guide or gamer calls is caught and answered with the
                // InvalidSelect sound, and the screen stays up.
                try
                {
                    if (BackgroundScreen.SignedInGamer != null)
                    {
                        if (BackgroundScreen.SignedInGamer.Privileges.AllowPurchaseContent)
                        {
                            Guide.ShowMarketplace((PlayerIndex)BackgroundScreen.PreferredControllerIndex);
                        }
                        else
                        {
                            // A signed-in profile without the purchase privilege gets a
                            // cancel-only popup showing the required-privilege image; cancelling
                            // it only plays a click.
                            MessageBoxScreen confirmPurchase = new MessageBoxScreen(ScreenManager.RequiredPrivilegeTexture, true);
                            confirmPurchase.Cancelled += ConfirmMessageBoxCancelled;
                            ScreenManager.AddScreen(confirmPurchase);
                        }
                    }
                    else
                    {
                        // With no signed-in gamer, this opens the sign-in pane for one player, not
                        // limited to online profiles.
                        Guide.ShowSignIn(1, false);
                        GuideWasPressed = Guide.IsVisible;
                    }
                }
                catch (Exception)
                {
                    Sound.Play("InvalidSelect");
                }
            }
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Continue and Back exclude each other, but MenuBuyGame is checked separately, so it
            // can still exit the game in the same frame.
            if (input.MenuContinue)
            {
                UnLockFullGameSelected();
            }
            else if (input.MenuBack)
            {
                OnBack();
            }

            if (input.MenuBuyGame)
            {
                // Exit the game
                ConfirmExitScreen();
            }
        }

        /// <summary>
        /// Returns to the main menu.
        /// </summary>
        protected override void OnBack()
        {
            // Raised from zero so that ExitScreen fades this screen out over one second instead of
            // removing it at once.
            TransitionOffTime = TimeSpan.FromSeconds(1.0);

            Sound.Play("ButtonClick1");
            ExitScreen();
            // The loading screen brings in a new background and a main menu.
            LoadingScreen.Load(ScreenManager, false, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(false)});
        }


        protected void OnSwitchToFullGameScreen()
        {
            // With a zero fade-out time, ExitScreen removes this screen at once, before the
            // full-game screen is added.
            ExitScreen();
            ScreenManager.AddScreen(new QuitFullGameScreen(ScreenManager));
        }

        #endregion

        #region Unload & Draw

        public override void UnloadContent()
        {
            BackGroundTexture = null;
        }

        #endregion

        #region Exit Message Box

        void ConfirmMessageBoxCancelled(object sender, EventArgs e)
        {
            /*
             *  If the optional custom message box has been cancelled by the use then they tried to buy the full game.
             *  Since they cancelled, then play a sound and return to the QuitBuyGameScreen. The RequiredPrivilegeTexture in
             *  the screen manager is the custom gradient screen with the Continue and Back prompts only.
             */

            Sound.Play("ButtonClick1");
        }


        /// <summary>
        /// Unloads all screens and exits the game.
        /// </summary>
        void ConfirmExitScreen()
        {
            // All screens are unloaded before the game exits.
            LoadingScreen.UnLoadAll(ScreenManager);
            ScreenManager.Game.Exit();
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Color color = Color.White * (TransitionAlpha / 255f);
            Rectangle projection = new Rectangle(0, 0, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();
            // The texture is stretched over the whole viewport and faded by TransitionAlpha.
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, projection, color);
            
            ScreenManager.SpriteBatch.End();
        }
        #endregion
   }
}
