/*
 * Loads, inside a real game process started by GameRunner.Run, each model and effect the game
 * draws with, sets every shader parameter the game code sets and applies the first pass. A
 * parameter name an effect lacks or a pass that cannot be applied fails the scenario. Do makes
 * this a single step, done after one frame, after which the game exits.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.GameLogic;
using Xunit;
using static Seltano.Tests.GameRunner;

namespace Seltano.Tests
{
    public class ContentTests
    {
        [Fact]
        public void EveryModelAndEffectLoadsWithTheParametersTheCodeSets() => Run(LoadEverything);

        static Step[] LoadEverything() => new[] { Do(screens =>
            {
                var content = screens.Game.Content;
                var device = screens.GraphicsDevice;
                foreach (string name in new[] { "Seltano02", "Seltano03", "Seltano04", "Tents" })
                    foreach (Effect effect in content.Load<Model>("GameWorld/" + name).Meshes.SelectMany(m => m.Effects))
                    {
                        // Identity values are enough: only that each parameter exists and accepts
                        // its type is checked.
                        foreach (string matrix in new[] { "wvp", "worldI", "worldIT", "viewInv", "world" })
                            effect.Parameters[matrix].SetValue(Matrix.Identity);
                        effect.Parameters["Culling"].SetValue(1);
                        effect.Parameters["light1Pos"].SetValue(new Vector3(1, 50, 2));
                        effect.Parameters["light1Color"].SetValue(Vector4.One);
                        effect.CurrentTechnique.Passes[0].Apply();
                    }
                // The foreach cast to BasicEffect throws if any mesh in these models carries
                // another kind of effect.
                var basicModels = new[] { "GameWorld/Foliage01", "GameWorld/Spiral", "GameWorld/GridIcon", "Models/star" }
                    .Concat(ItemTypes.AngelModelFileName.Concat(ItemTypes.ManModelFileName).Select(n => "Models/" + n));
                foreach (string name in basicModels)
                    foreach (BasicEffect effect in content.Load<Model>(name).Meshes.SelectMany(m => m.Effects))
                        effect.CurrentTechnique.Passes[0].Apply();

                var translucent = content.Load<Effect>("Effects/Transclucent");
                translucent.Parameters["fx_WVP"].SetValue(Matrix.Identity);
                translucent.Parameters["fx_Texture"].SetValue(content.Load<Texture2D>("Textures/grid"));
                translucent.CurrentTechnique.Passes[0].Apply();
                // IconShader is applied with no parameters set.
                content.Load<Effect>("Effects/IconShader").CurrentTechnique.Passes[0].Apply();
            }) };
    }
}
