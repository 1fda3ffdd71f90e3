/*
 * Shows a full-screen splash image as a popup, plays a sound clip once and, after three seconds of
 * being active, exits and adds the quotation splash screen. Input is ignored, so the player cannot
 * skip it. The image comes from ScreenManager rather than from this screen's own content. Timing
 * and sound only advance while the screen is active.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Seltano.HelperClasses;
#endregion

namespace Seltano
{
    /// <summary>
    /// A splash screen that plays a sound and then hands over to the quotation splash screen.
    /// </summary>
	class VelsalioSplashScreen : MenuScreen
	{

        #region Fields

        MenuEntry startGameMenuEntry;
        
        /// <summary>
        /// Seconds counted only while IsActive, clamped in Update.
        /// </summary>
        float frameDelay = 0;
        /// <summary>
        /// Latch so the hand-over runs only once, even if Update reaches the check again.
        /// </summary>
        bool isDone = false;
        /// <summary>
        /// Makes the clip start on the first active frame only.
        /// </summary>
        bool soundPlayed = false;
        
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public VelsalioSplashScreen() : base("")
        {

            IsPopup = true;

            // Fades in almost at once and takes two seconds to fade out.
            TransitionOnTime = TimeSpan.FromSeconds(0.1);
            TransitionOffTime = TimeSpan.FromSeconds(2);

        }

        /// <summary>
        /// Empty override: no button skips or leaves this screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {

        }

        // Override method Update
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // Update the base class method
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // if the screen is active ...
            if (IsActive)
            {

                // count 3 seconds
                frameDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Caps the counter at 5000 seconds, well past the 3 needed for the switch.
                frameDelay = MathHelper.Clamp(frameDelay, 0, 5000);

                // if time to switch ...
                if (frameDelay >= 3 && !isDone)
                {

                    // change
                    isDone = true;

                    ExitScreen();

                    // The quotation screen is created with no arguments, unlike the paged screens
                    // that take a parent.
                    this.ScreenManager.AddScreen(new QuotationSplashScreen());

                }

                if (!soundPlayed)
                {
                    soundPlayed = true;
                    // On the first active frame frameDelay is still below 3, so the clip starts as
                    // the image appears, before the hand-over.
                    Sounds.Sound.Play("VelsalioClip");
                }

            }
        }


        // Override method Draw 
        public override void Draw(GameTime gameTime)
        {

            // Get the viewport
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;

            // Fade the popup alpha during transitions.
            Color color = Color.White * (TransitionAlpha / 255f);

            // Create a rectangle using the viewport
            Rectangle backgroundRectangle = new Rectangle(0,
                                                           0,
                                                           viewport.Width,
                                                           viewport.Height);

            // Start the spritebach
            ScreenManager.SpriteBatch.Begin();

            // Draw the spriteback with the texture
            this.ScreenManager.SpriteBatch.Draw(this.ScreenManager.VelsalioSplashTexture,
                                                  backgroundRectangle, color);

            // End the spritebach
            ScreenManager.SpriteBatch.End();

            // Draw the base class
            base.Draw(gameTime);
        }

    }
}
