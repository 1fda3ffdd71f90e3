using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

using Seltano.HelperClasses;
using Seltano.Sounds;

namespace Seltano
{
    /// <summary>
    /// Popup screen shown over the other screens while the high scores
    /// are being saved.
    /// </summary>
    class SaveGameScreen : GameScreen
    {

        #region Fields
        string message;
        Texture2D popupTexture;
        float elapsed;
        #endregion

        /// <summary>
        /// Display a message saying - Saving HighScores.
        /// Puts the screen into the Popup display box.
        /// </summary>
        public SaveGameScreen()
        {
            message = "Saving HighScores...";
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            popupTexture = content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "SaveGameScreen");

        }




        /// <summary>
        /// Updates the message according to elapsed time and draws the save popup.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            elapsed = elapsed + (float)gameTime.ElapsedGameTime.TotalSeconds;

            if ((elapsed >= 2f))
            {
                message = "HighScores Saved.";
            }

            if ((elapsed >= 3f))
            {
                ExitScreen();
            }


            AlignedSpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            // Center the message text in the viewport.

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 position = new Vector2(viewport.Width / 2 - popupTexture.Width / 2, viewport.Height / 2 - popupTexture.Height / 2);

            // Slide text for save game screen
            if ((ScreenState == ScreenState.TransitionOff))
            {
                position.Y -= transitionOffset * 256f;
            }
            else
            {
                position.Y += transitionOffset * 512f;
            }

            Rectangle spriteRect;
            spriteRect = new Rectangle();

            spriteRect.X = (int)position.X;
            spriteRect.Y = (int)position.Y;

            spriteRect.Width = popupTexture.Width;
            spriteRect.Height = popupTexture.Height;

            Color textColor = Color.White * (this.TransitionAlpha / 255f);


            // Draw the message box
            spriteBatch.Begin();
            spriteBatch.Draw(popupTexture, spriteRect, textColor);


            // Add Text
            Vector2 textPosition = new Vector2(viewport.Width / 2, viewport.Height / 2);
            Vector2 textOrigin = font.MeasureString(message) / 2;
            textOrigin.Y = 0;

            if ((ScreenState == ScreenState.Active))
            {
                spriteBatch.DrawString(font, message, textPosition, textColor,
                                                0f, textOrigin, 0.45f, SpriteEffects.None, 0f);
            }

            spriteBatch.End();

        }

    }

}
