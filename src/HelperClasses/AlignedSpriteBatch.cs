using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano.HelperClasses
{
    public class AlignedSpriteBatch : SpriteBatch
    {
        public AlignedSpriteBatch(GraphicsDevice graphicsDevice) :
            base(graphicsDevice)
        {
        }

        /// <summary>
        /// Draws a string aligned to the position passed to it.
        /// </summary>
        /// <param name="spriteFont">The spritefont to draw with</param>
        /// <param name="text">The string</param>
        /// <param name="position">The position around which the string will be aligned</param>
        /// <param name="color">The color to draw the string</param>
        /// <param name="alignment">The alignment of the string.</param>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, Alignment alignment)
        {
            if ((alignment & Alignment.Right) != 0)
                position.X -= spriteFont.MeasureString(text).X;
            else if ((alignment & Alignment.HorizontalCenter) != 0)
                position.X -= spriteFont.MeasureString(text).X / 2.0f;

            if ((alignment & Alignment.Bottom) != 0)
                position.Y -= spriteFont.LineSpacing;
            else if ((alignment & Alignment.VerticalCenter) != 0)
                position.Y -= (int)(spriteFont.LineSpacing / 2.0f);

            DrawString(spriteFont, text, position, color);
        }
    }
}
