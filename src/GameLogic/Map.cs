/*
 * Builds a flat textured square of four vertices at height 1, spanning -1.4 to 1.4 on X and Z, and
 * draws it as a two-triangle strip with either a custom effect from the effects directory or a
 * BasicEffect. All device objects are created in the constructor through CreateMap, so the game's
 * GraphicsDevice and Content must be ready when a Map is constructed, and Texture should be
 * assigned before DrawMap2. DrawMap instead renders the gridMesh model, scaled down by 100,
 * through that model's own shader parameters. UnLoad drops every reference, and after it neither
 * draw method can be used.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Seltano.Sounds;
using Seltano.HelperClasses;

namespace Seltano.GameLogic
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class Map : Microsoft.Xna.Framework.GameComponent
    {
        /// <summary>
        /// Vertex count of the square; it sizes pointList and both index arrays, so all three must
        /// change together.
        /// </summary>
        private int points = 4;
        /// <summary>
        /// Filled with absolute bone transforms and reallocated on every DrawMap call.
        /// </summary>
        Matrix[] transform;
        BasicEffect basicEffect;

        Random rand = new Random();

        /// <summary>
        /// Effect for outlining
        /// </summary>
        Effect myEffect;
        /// <summary>
        /// Quad texture
        /// </summary>
        Texture2D texture;
        /// <summary>
        /// Buffer for quad
        /// </summary>
        VertexBuffer mapVertexBuffer;
        /// <summary>
        /// Declaration for quad
        /// </summary>
        VertexDeclaration mapVertexDeclaration;
        /// <summary>
        /// Pointlist for the quad
        /// </summary>
        VertexPositionTexture[] pointList;

        /// <summary>
        /// Indices for drawing lines instead of polygons
        /// </summary>
        short[] lineStripIndices;
        /// <summary>
        /// Indices for drawing triangles
        /// </summary>
        short[] triangleStripIndices;

        Model gridMesh;

        Color renderColor = Color.LightGreen;
        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }
        public Color RenderColor
        {
            get { return renderColor; }
            set { renderColor = value; }
        }


        public Map(Game game)
            : base(game)
        {
            // Runs in the constructor rather than in Initialize, so loading and buffer creation
            // happen as soon as the component is created.
            CreateMap();


        }
        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        private void CreateMap()
        {

            // Loaded through the game's shared ContentManager; DrawMap2 sets its fx_WVP and
            // fx_Texture parameters.
            myEffect = Game.Content.Load<Effect>(AssetsPaths.EFFECTS_DIRECTORY + "Transclucent");

            // The effect and declaration come first, then the vertices, then the indices; DrawMap2
            // needs all of them.
            InitializeEffect();
            InitializePointList();
            InitializeLineStrip();
            InitializeTriangleStrip();
        }
        /// <summary>
        /// Initialize all effect for the class
        /// </summary>
        private void InitializeEffect()
        {
            basicEffect = new BasicEffect(this.Game.GraphicsDevice);
        }
        /// <summary>
        /// Initialize all the points for the class, quad location
        /// </summary>
        private void InitializePointList()
        {
            //Setup new points

            pointList = new VertexPositionTexture[points];

            // The corners go (-,-), (-,+), (+,-), (+,+), so the strip's triangles (0,1,2) and
            // (1,2,3) cover the square with no gap. U follows X and V follows Z, so the texture
            // spans the whole quad.
            pointList[0] = new VertexPositionTexture(
                new Vector3(-1.4f, 1f, -1.4f), new Vector2(0, 0));
            pointList[1] = new VertexPositionTexture(
                new Vector3(-1.4f, 1f, 1.4f), new Vector2(0, 1));
            pointList[2] = new VertexPositionTexture(
                new Vector3(1.4f, 1f, -1.4f), new Vector2(1, 0));
            pointList[3] = new VertexPositionTexture(
                new Vector3(1.4f, 1f, 1.4f), new Vector2(1, 1));

            mapVertexBuffer = new VertexBuffer(this.Game.GraphicsDevice, typeof(VertexPositionTexture),
                pointList.Length, BufferUsage.None);
            mapVertexBuffer.SetData(pointList);

        }
        /// <summary>
        /// Initialize all the lines for the class that will form the shape
        /// </summary>
        private void InitializeLineStrip()
        {
            lineStripIndices = new short[points];
            for (int i = 0; i < points; i++)
            {
                lineStripIndices[i] = (short)i;
            }
        }
        /// <summary>
        /// Initialize the trinanle strips for the class
        /// </summary>
        private void InitializeTriangleStrip()
        {
            // Identity order 0 to 3, which the strip reads as triangles (0,1,2) and (1,2,3).
            triangleStripIndices = new short[points];
            for (int i = 0; i < points; i++)
            {
                triangleStripIndices[i] = (short)i;
            }
        }
        /// <summary>
        /// Update all logic for my class
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
        }

        public void DrawMap(Matrix view, Matrix proj)
        {
            // The 0.01 scale is multiplied after each bone's absolute transform, so bone offsets
            // shrink a hundredfold along with the geometry.
            Matrix scaleMat = Matrix.CreateScale(.01f);

            transform = new Matrix[gridMesh.Bones.Count];
            // Absolute transforms place meshes on nested bones in model space rather than relative
            // to their parent bone.
            gridMesh.CopyAbsoluteBoneTransformsTo(transform);
            Matrix worldMat = Matrix.Identity;
            foreach (ModelMesh mesh in gridMesh.Meshes)
            {
                worldMat = transform[mesh.ParentBone.Index] * scaleMat;

                foreach (Effect effect in mesh.Effects)
                {
                    // These names come from the model's own shader; indexing Parameters by a name
                    // the effect lacks returns null, and SetValue then throws.
                    effect.Parameters["wvp"].SetValue(worldMat * view * proj);


                    effect.Parameters["worldI"].SetValue(Matrix.Invert(worldMat));
                    effect.Parameters["worldIT"].SetValue(Matrix.Transpose(
                        Matrix.Invert(worldMat)));
                    effect.Parameters["viewInv"].SetValue(Matrix.Invert(view));

                    effect.Parameters["world"].SetValue(worldMat);
                    effect.Parameters["light1Color"].SetValue(new Vector4(2, 2, 2, 1));

                }
                mesh.Draw();
            }

        }
        /// <summary>
        /// Draws the quad
        /// </summary>
        /// <param name="world"></param>
        /// <param name="view"></param>
        /// <param name="proj"></param>
        /// <param name="drawLines"></param>
        /// <param name="useCustomEffect"></param>
        public void DrawMap2(Matrix world, Matrix view, Matrix proj, bool drawLines, bool useCustomEffect)
        {
            // Reassigned here, so only the triangle-strip branch runs, whatever the caller passes.
            drawLines = false;
            if (useCustomEffect)
            {
                myEffect.Parameters["fx_WVP"].SetValue(world * view * proj);
                myEffect.Parameters["fx_Texture"].SetValue(texture);
                foreach (EffectPass pass in myEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();

                    if (drawLines)
                    {
                        DrawLineStrip();
                    }
                    else
                    {

                        // Culling off draws the square from both sides regardless of vertex
                        // winding.
                        Game.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

                        DrawTriangleStrip();
                    }
                }
            }
            else
            {


                // BasicEffect takes the three matrices separately, while the custom path needs
                // them pre-multiplied as fx_WVP.
                basicEffect.World = world;
                basicEffect.View = view;
                basicEffect.Projection = proj;

                // Without TextureEnabled, BasicEffect ignores Texture and draws the square
                // untextured.
                basicEffect.TextureEnabled = true;
                basicEffect.Texture = texture;

                foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    if (drawLines)
                    {
                        DrawLineStrip();
                    }
                    else
                    {

                        Game.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

                        DrawTriangleStrip();
                    }
                }
            }
        }
        private void DrawLineStrip()
        {
            Game.GraphicsDevice.DrawUserIndexedPrimitives(
                PrimitiveType.LineStrip,
                pointList, 0, 8,
                lineStripIndices, 0, 7);
        }
        private void DrawTriangleStrip()
        {
            // Four strip indices over four vertices yield 4 - 2 = 2 triangles.
            Game.GraphicsDevice.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleStrip,
                pointList, 0, points,
                triangleStripIndices, 0, 2);
        }

        /// <summary>
        /// Frees the effect and buffer it made and clears references; a later DrawMap or DrawMap2
        /// call would dereference null.
        /// </summary>
        public void UnLoad()
        {

            basicEffect.Dispose();
            basicEffect = null;

            myEffect = null;

            texture = null;

            mapVertexBuffer.Dispose();
            mapVertexBuffer = null;

            mapVertexDeclaration = null;

            pointList = null;

            rand = null;

            gridMesh = null;
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }

}
