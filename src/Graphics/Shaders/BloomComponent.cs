/*
 * A post-process bloom over the drawn scene: the bright parts are picked out, blurred, and added
 * back on top. BeginDraw sends the scene to a render target, Draw applies the bloom to the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano.Graphics.Shaders
{
    public class BloomComponent : DrawableGameComponent
    {
        public BloomSettings Settings = BloomSettings.PresetSettings[0];

        public BloomComponent(Game game)
            : base(game)
        {
        }

        public override void Draw(GameTime gameTime)
        {
        }
    }
}
