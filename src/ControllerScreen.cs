using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano
{
    /// <summary>
    /// Popup that shows the controller layout and lets the player continue after a short delay.
    /// </summary>
    class ControllerScreen : MenuScreen
    {
        #region Fields

        MenuEntry startGameMenuEntry;
        float userDelay;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public ControllerScreen()
            : base("", true, Alignment.LowerLeft)
        {
            IsPopup = true;

            // Create our menu entries.                       
            startGameMenuEntry = new MenuEntry("...can we get in already!");

            // Hook up menu event handlers.
            startGameMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(startGameMenuEntry);
        }

        #endregion

        #region Handle Menu Entry

        private void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
        }

        #endregion

        #region Draw
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            userDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
            userDelay = MathHelper.Clamp(userDelay, 0, 5000);

            if (userDelay >= 7)
            {
                startGameMenuEntry.IsVisible = true;
            }
            else
            {
                startGameMenuEntry.IsVisible = false;
            }

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString("Ready");
            Vector2 textPosition = (viewportSize - textSize) / 2;
            textPosition.Y -= 300;

            Color color = Color.White * (TransitionAlpha / 255f);

            Rectangle rect = new Rectangle(0, 0, viewport.Width, viewport.Height);
            
            spriteBatch.Begin();
            spriteBatch.Draw(this.ScreenManager.ControllerTexture, rect, color);
            spriteBatch.DrawString(font, "Ready", textPosition, color);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}
