/*
 * A post-process bloom over the drawn scene: the bright parts are picked out, blurred, and added
 * back on top. BeginDraw sends the scene to a render target of the back buffer's size; Draw (called
 * by hand once the scene is drawn) extracts the bright parts into a half-size target, blurs them
 * horizontally then vertically between two half-size targets, and combines them with the scene
 * onto the back buffer, where the HUD is drawn afterwards. Effects/BloomExtract, GaussianBlur and
 * BloomCombine do the passes, each drawn as one screen-sized sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.HelperClasses;

namespace Seltano.Graphics.Shaders
{
    public class BloomComponent : DrawableGameComponent
    {
        /// <summary>
        /// The look of the bloom; the game switches presets while it runs.
        /// </summary>
        public BloomSettings Settings = BloomSettings.PresetSettings[0];

        SpriteBatch spriteBatch;
        Effect bloomExtractEffect;
        Effect gaussianBlurEffect;
        Effect bloomCombineEffect;

        /// <summary>
        /// The scene, drawn here between BeginDraw and Draw.
        /// </summary>
        RenderTarget2D sceneRenderTarget;
        /// <summary>
        /// Half-size targets the bright parts are extracted into and blurred between.
        /// </summary>
        RenderTarget2D renderTarget1, renderTarget2;

        public BloomComponent(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            bloomExtractEffect = Game.Content.Load<Effect>(AssetsPaths.EFFECTS_DIRECTORY + "BloomExtract");
            gaussianBlurEffect = Game.Content.Load<Effect>(AssetsPaths.EFFECTS_DIRECTORY + "GaussianBlur");
            bloomCombineEffect = Game.Content.Load<Effect>(AssetsPaths.EFFECTS_DIRECTORY + "BloomCombine");

            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            int width = pp.BackBufferWidth, height = pp.BackBufferHeight;
            // Its contents are kept when another target was bound meanwhile (PoolWater renders its
            // reflection and refraction in between).
            sceneRenderTarget = new RenderTarget2D(GraphicsDevice, width, height, false, pp.BackBufferFormat,
                                                   pp.DepthStencilFormat, pp.MultiSampleCount, RenderTargetUsage.PreserveContents);
            renderTarget1 = new RenderTarget2D(GraphicsDevice, width / 2, height / 2, false, pp.BackBufferFormat, DepthFormat.None);
            renderTarget2 = new RenderTarget2D(GraphicsDevice, width / 2, height / 2, false, pp.BackBufferFormat, DepthFormat.None);
        }

        protected override void UnloadContent()
        {
            sceneRenderTarget.Dispose();
            renderTarget1.Dispose();
            renderTarget2.Dispose();
            spriteBatch.Dispose();
        }

        /// <summary>
        /// Binds the scene target, so what is drawn next goes through the bloom. Call it before the
        /// scene is cleared and drawn.
        /// </summary>
        public void BeginDraw()
        {
            GraphicsDevice.SetRenderTarget(sceneRenderTarget);
        }

        /// <summary>
        /// Applies the bloom to the scene drawn since BeginDraw and puts the result on the back
        /// buffer, which stays bound; leaves the 3D states (opaque, depth on, back faces culled).
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SamplerStates[1] = SamplerState.LinearClamp;

            bloomExtractEffect.Parameters["BloomThreshold"].SetValue(Settings.BloomThreshold);
            DrawFullscreenQuad(sceneRenderTarget, renderTarget1, bloomExtractEffect);

            gaussianBlurEffect.Parameters["BlurAmount"].SetValue(Settings.BlurAmount);
            gaussianBlurEffect.Parameters["TexelStep"].SetValue(new Vector2(1.0f / renderTarget1.Width, 0));
            DrawFullscreenQuad(renderTarget1, renderTarget2, gaussianBlurEffect);
            gaussianBlurEffect.Parameters["TexelStep"].SetValue(new Vector2(0, 1.0f / renderTarget1.Height));
            DrawFullscreenQuad(renderTarget2, renderTarget1, gaussianBlurEffect);

            EffectParameterCollection parameters = bloomCombineEffect.Parameters;
            parameters["BloomIntensity"].SetValue(Settings.BloomIntensity);
            parameters["BaseIntensity"].SetValue(Settings.BaseIntensity);
            parameters["BloomSaturation"].SetValue(Settings.BloomSaturation);
            parameters["BaseSaturation"].SetValue(Settings.BaseSaturation);
            parameters["BaseTexture"].SetValue(sceneRenderTarget);
            DrawFullscreenQuad(renderTarget1, null, bloomCombineEffect);

            GraphicsDevice.Textures[0] = null;
            GraphicsDevice.Textures[1] = null;
            GraphicsDevice.BlendState = BlendState.Opaque;
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            GraphicsDevice.SamplerStates[1] = SamplerState.LinearWrap;
        }

        /// <summary>
        /// Draws the texture over the whole of the target (null: the back buffer) through the
        /// effect. SpriteBatch hands its projection only to its own effect, so it is set here.
        /// </summary>
        void DrawFullscreenQuad(Texture2D texture, RenderTarget2D target, Effect effect)
        {
            GraphicsDevice.SetRenderTarget(target);
            Viewport viewport = GraphicsDevice.Viewport;
            effect.Parameters["MatrixTransform"].SetValue(
                Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, -1));
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, SamplerState.LinearClamp,
                              DepthStencilState.None, RasterizerState.CullNone, effect);
            spriteBatch.Draw(texture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);
            spriteBatch.End();
        }
    }
}
