/*
 * Pops up a full-screen quotation image and plays the Quotation sound once on the first active
 * update. It hands off to SeltanoSplashScreen after 25 seconds of active time, or as soon as
 * select is pressed. A single blank menu entry routes its Selected event to OnCancel, so both ways
 * of skipping share one exit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Seltano.GameLogic;
using Seltano.Sounds;
using Seltano.HelperClasses;
namespace Seltano
{
    class QuotationSplashScreen : MenuScreen
    {

        private MenuEntry startGameMenuEntry;

        float frameDelay;

        /// <summary>
        /// Guards the timed hand-off so that Update adds only one SeltanoSplashScreen.
        /// </summary>
        bool isDone;

        bool soundPlayed;

        public QuotationSplashScreen()
            : base("")
        {
            IsPopup = true;

            // Create our menu entries.
            startGameMenuEntry = new MenuEntry("");

            // Hook up menu event handlers.
            startGameMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(startGameMenuEntry);

            TransitionOnTime = TimeSpan.FromSeconds(0.1);
            // Appears almost at once but fades out over 2 seconds.
            TransitionOffTime = TimeSpan.FromSeconds(2.0);
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Time counts only while the screen is active, so transitions and covering screens
            // hold back both the timer and the first sound.
            if (IsActive)
            {
                frameDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // The clamp keeps the counter bounded; the 25 s threshold lies well inside it.
                frameDelay = MathHelper.Clamp(frameDelay, 0f, 5000f);

                if (frameDelay >= 25f && !isDone)
                {
                    isDone = true;

                    this.ScreenManager.AddScreen(new SeltanoSplashScreen());
                    ExitScreen();
                }

                if (!soundPlayed)
                {
                    soundPlayed = true;
                    Sound.Play("Quotation");
                }
            }

        }
        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect) OnCancel();

        }
        protected override void OnCancel()
        {
            Sound.Play("ButtonClick1");

            base.OnCancel();

            // Pushing the timer past 25 and setting both flags stops Update from adding a second
            // splash or starting the quote sound after a skip.
            frameDelay = 30f;

            isDone = true;

            soundPlayed = true;

            // Stops the Music category and applies the change with Sound.Update before the next
            // splash is added.
            Sound.StopCategory("Music");

            Sound.Update();
            ScreenManager.AddScreen(new SeltanoSplashScreen());
            ExitScreen();
        }
        public override void Draw(GameTime gameTime)
        {
            var viewport = ScreenManager.GraphicsDevice.Viewport;
            
            Color color = Color.White * (TransitionAlpha / 255f);

            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();

            ScreenManager.SpriteBatch.Draw(ScreenManager.QuotationTexture, fullscreen, color);
            
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
