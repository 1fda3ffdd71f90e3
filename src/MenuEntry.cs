/*
 * Represents one line of menu text with a visibility flag and a selection fade that climbs toward
 * 1 while the entry is selected and sinks toward 0 otherwise. Update must run every frame to move
 * that fade, and Draw uses it to scale a pulsing string tinted by the owning screen's transition
 * alpha. OnSelectEntry raises Selected for whoever subscribed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano
{
    public class MenuEntry
    {
        string text;

        private bool isVisible = true;
        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        /// <summary>
        /// Kept between 0 and 1 by Update; it multiplies the pulse in Draw, so unselected entries
        /// settle at the base scale.
        /// </summary>
        float selectionFade;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public event EventHandler<EventArgs> Selected;

        protected internal virtual void OnSelectEntry()
        {
            if (Selected != null)
                Selected(this, EventArgs.Empty);
        }

        public MenuEntry(string text)
        {
            this.text = text;
        }

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // The fade moves 4 units per second, so a full fade takes 0.25 s; at 60 fps each frame
            // adds or removes about 0.067.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(MenuScreen screen, Vector2 position,
                                 bool isSelected, GameTime gameTime)
        {
            Color color = isSelected ? Color.Yellow : Color.White;

            double time = gameTime.TotalGameTime.TotalSeconds;

            // Sine plus one ranges from 0 to 2, so with a full fade the scale swings between 0.75
            // and 0.85.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 0.75f + pulsate * 0.05f * selectionFade;

            color = color * (screen.TransitionAlpha / 255f);

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // Using half the line spacing as the origin centres the text vertically on position.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);
            // A hidden entry still updates its fade and still reports its height through
            // GetHeight.
            if (isVisible == true)
            {
                spriteBatch.DrawString(font, text, position, color, 0,
                    origin, scale, SpriteEffects.None, 0);
            }
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }
    }
}
