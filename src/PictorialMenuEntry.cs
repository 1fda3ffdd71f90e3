/*
 * A menu entry for picture menus that holds a line of text, raises Selected when chosen, and draws
 * that text with a pulse whose strength follows a selection fade. The owning screen calls Update
 * every frame with whether this entry is selected, then Draw with its position. selectionFade is
 * the state those two calls share: Update moves it toward 0 or 1, and Draw multiplies the pulse by
 * it. GetHeight gives the screen the vertical space to reserve.
 */
using System;
using Seltano;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    public class PictorialMenuEntry
    {
        #region Fields

        /// <summary>
        /// A hidden entry still updates and still reports its height, so it keeps its slot in the
        /// layout; only the text drawing is skipped.
        /// </summary>
        private bool isVisible = true;
        /// <summary>
        /// Gets or sets whether the text of this menu entry is drawn.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible;}
            set { isVisible = value;}
        }

        /// <summary>
        /// Tracks a fading selection effect on the entry.
        /// The entries transition out of the selection effect when they are deselected.
        /// </summary>
        private float selectionFade;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        private string text;
        #endregion

        #region Events


        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<EventArgs> Selected;


        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry()
        {
            // The null check is needed because raising an event with no subscribers would throw.
            if (Selected != null)
                Selected(this, EventArgs.Empty);
        }


        #endregion

        #region Initialization


        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public PictorialMenuEntry(string text)
        {
            this.text = text;
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(PictorialMenuScreen screen, bool isSelected,
                                                   GameTime gameTime)
        {
            // Fade the selection effect in or out.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // At 60 frames per second fadeSpeed is about 0.067, so the fade goes from 0 to 1 in
            // about a quarter second. Math.Min and Math.Max keep it within 0 to 1.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }


        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(PictorialMenuScreen screen, Vector2 position,
                                                 bool isSelected, GameTime gameTime)
        {
            Color color = isSelected ? Color.Yellow : Color.White;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            // Sin returns -1 to 1, so pulsate runs from 0 to 2, with a period of about 1.05
            // seconds (2π/6).
            float pulsate = (float)Math.Sin(time * 6) + 1;

            // For a fully selected entry the scale swings between 0.75 and 0.85 (0.75 + 2 × 0.05 ×
            // 1). With a fade of 0 it stays at 0.75.
            float scale = 0.75f + pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = color * (screen.TransitionAlpha / 255f);

            // Draw text, vertically centered on the position.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // An origin at half the line spacing centres the text vertically on the position. The
            // x of 0 keeps its left edge at position.X.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            if (isVisible)
            {
                spriteBatch.DrawString(font, text, position, color, 0,
                                   origin, scale, SpriteEffects.None, 0);
            }
        }


        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(PictorialMenuScreen screen)
        {
            // This is the unscaled line spacing of the font and does not depend on selection or
            // visibility.
            return screen.ScreenManager.Font.LineSpacing;
        }

        #endregion
    }
}
