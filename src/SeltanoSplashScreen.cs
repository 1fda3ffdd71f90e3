/*
 * A popup splash screen that stretches the splash texture over the viewport and fades it with the
 * screen's transition alpha. It plays the "Solution" cue as soon as it is built. After ten seconds
 * of drawing it shows a "Come on in :)" entry. That entry, the start/select button and cancel all
 * lead to EnterGame. EnterGame adds the background screen, gets player one signed in through the
 * sign-in prompt if needed, loads or creates high scores, adds the main menu, and removes the
 * splash.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Seltano.Sounds;
using Seltano.HelperClasses;
using Microsoft.Xna.Framework.Media;

namespace Seltano
{
    class SeltanoSplashScreen : MenuScreen
    {
        private MenuEntry startGameMenuEntry;
        /// <summary>
        /// Seconds counted only while Draw runs, so the skip entry's ten-second timer follows drawn
        /// frames.
        /// </summary>
        private float userDelay;

        public SeltanoSplashScreen()
            : base("", true, Alignment.LowerLeft)
        {
            IsPopup = true;
            startGameMenuEntry = new MenuEntry("Come on in :)");
            startGameMenuEntry.Selected += OnContinue;
            MenuEntries.Add(startGameMenuEntry);

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(2.0);
            Sound.Play("Solution");

            // Gives the audio engine one update right after the splash cue is started.
            Sound.Update();
        }
        public override void HandleInput(InputState input)
        {
            if (input.GameStartSelect)
            {
                // OnContinue runs before the preferred controller and the signed-in gamer are
                // recorded, so EnterGame still sees the values they had before. The gamer read
                // from that controller's index is null if nobody is signed in there.
                OnContinue();
                BackgroundScreen.PreferredControllerSelected = true;
                BackgroundScreen.SignedInGamer = Gamer.SignedInGamers[(PlayerIndex)BackgroundScreen.PreferredControllerIndex];
            }
            else
            {
                // The menu takes the keys: select on "Come on in :)" and cancel.
                base.HandleInput(input);
            }
        }
        #region Handle Input

        /// <summary>
        /// Event handler for when the StartGame menu entry is selected.
        /// </summary>
        protected override void OnContinue()
        {
            EnterGame();
        }
        #endregion Handle Input

        #region Private methods

        private void EnterGame()
        {
            Sound.Play("ButtonClick1");
            this.ScreenManager.AddScreen(new BackgroundScreen());
            // The game object must be registered as a SeltanoGame service; otherwise the "as"
            // cast gives null.
            SeltanoGame currentGame = ScreenManager.Game.Services.GetService(typeof(SeltanoGame)) as SeltanoGame;

            // Only player one is checked here. When nobody is signed in, the same load-and-menu
            // steps go into the delegate passed to ShowSignIn, so the main menu is added only when
            // that delegate runs.
            if (Gamer.SignedInGamers[PlayerIndex.One] == null)
            {
                currentGame.LocalGamers.ShowSignIn(
                    delegate()
                    {
                        SeltanoGame.LoadHighScores();
                        SeltanoGame.CreateNewHighScores();
                        BackgroundScreen.SaveDataLoaded = true;
                        this.ScreenManager.AddScreen(new MainMenuScreen(true));
                    }
                    );
            }
            else
            {
                SeltanoGame.LoadHighScores();
                SeltanoGame.CreateNewHighScores();
                BackgroundScreen.SaveDataLoaded = true;
                this.ScreenManager.AddScreen(new MainMenuScreen(true));
            }

            // Runs straight away in both branches, so when the sign-in prompt is shown the splash
            // has already left before the main menu appears.
            ExitScreen();
        }

        protected override void OnCancel()
        {
            EnterGame();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            userDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Caps the counter at 5000 seconds so the float stays bounded; the ten-second check is
            // far below that cap.
            userDelay = MathHelper.Clamp(userDelay, 0f, 5000);

            //In the case that the user has been here for 10 seconds or more
            //Display the option that he can skip this page
            if (userDelay >= 10)
            {
                startGameMenuEntry.IsVisible = true;
            }
            else
            {
                startGameMenuEntry.IsVisible = false;
            }
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            // The text size is subtracted before halving, which centres the text on the viewport;
            // it is then raised 300 pixels. For a 1280x720 viewport and text of size (w, h),
            // topLeft is ((1280 - w) / 2, (720 - h) / 2 - 300).
            Vector2 textSize = font.MeasureString("");
            Vector2 topLeft = (viewportSize - textSize) / 2f;
            topLeft.Y = topLeft.Y - 300;

            // Sets a Color to the specified R(red), G(green), B(blue), and A(alpha) components.
            Color color = Color.White * (TransitionAlpha / 255f);

            Rectangle fullscreen = new Rectangle(0, 0,
                                    viewport.Width, viewport.Height);


            // Begin sprite draw
            spriteBatch.Begin();
            {
                // Draw the background rectangle.
                spriteBatch.Draw(ScreenManager.SeltanoSplashTexture,
                                 fullscreen,
                                   color);

                spriteBatch.DrawString(font, "", topLeft, color);
            }
            // End sprite draw
            spriteBatch.End();
            // Called after the sprite batch ends, so the menu entries draw over the splash image.
            base.Draw(gameTime);
        }

        #endregion Private methods

    }
}
