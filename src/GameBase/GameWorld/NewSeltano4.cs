/*
 * Loads a pool model picked by pool type and, on request, draws every mesh through a lighting
 * shader with a fixed scale and a quarter-turn rotation. The constructor loads the model, caches
 * its bone transforms, takes a camera from the game services and, for the first pool type only,
 * creates a tent component and registers it with the game. DrawBuilding does the drawing: it
 * rebuilds bone matrices, passes per-mesh matrices and one white point light to every effect, then
 * draws the tents when they exist.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Seltano.GameBase.Cameras;
using Seltano.HelperClasses;
using Seltano.GameLogic;

namespace Seltano.GameBase.GameWorld
{
    public class NewSeltano4 : DrawableGameComponent
    {
        Model testPool;
        GameItem buildingLocation;
        public GameItem BuildingLocation
        {
            get
            {
                return buildingLocation;
            }
        }

        FixedCamera Camera;
        float rotationY;
        
        float rotationY2;
        Effect myEffect;
        Effect angelEffect;
        Tents tent;
        Matrix[] transform = null;

        SeltanoPoolType poolTypes;

        private Matrix poolSideRenderMatrix = Matrix.CreateScale(1, 1, 1);
        public Matrix PoolSideRenderMatrix
        {
            get
            {
                return poolSideRenderMatrix;
            }
            set
            {
                poolSideRenderMatrix = value;
            }
        }
        
        public NewSeltano4(Game game, SeltanoPoolType poolType)
            :base(game)
        {
         
            // The enum value indexes the file-name table directly, so a pool type past the end of
            // the table throws; the path is the gameworld directory followed by that name.
            testPool = Game.Content.Load<Model>(AssetsPaths.GAMEWORLD_DIRECTORY + ItemTypes.PoolModelFileName[(int)poolType]);
            
            transform = new Matrix[testPool.Bones.Count];
            testPool.CopyAbsoluteBoneTransformsTo(transform);
            
            Camera = (Game.Services.GetService(typeof(FixedCamera)) as FixedCamera);
            
            buildingLocation = new GameItem();
            buildingLocation.Position = new Vector3(0, 0, 0);
            poolTypes = poolType;
            // Only the first pool type, Seltano02, gets an object in tent; DrawBuilding repeats
            // this test before using it.
            if (poolTypes == SeltanoPoolType.Seltano02)
            {
                tent = new Tents(game);
                Game.Components.Add(tent);
            }
            
        }



        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            rotationY2 += (float)gameTime.ElapsedGameTime.TotalSeconds * 9f;
    
            base.Update(gameTime);

        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

           
        }

        public void DrawBuilding(Matrix view, Matrix proj, float elapsed)
        {
            // Row vectors apply the scale before the turn: a bone-space point at (100,0,0) shrinks
            // to (1,0,0), then the 90 degree Y rotation moves it to (0,0,-1).
            Matrix normalScale = Matrix.CreateScale(0.01f, 0.01f, 0.01f) * Matrix.CreateRotationY(MathHelper.ToRadians(90));
           
            
            transform = new Matrix[testPool.Bones.Count];
            testPool.CopyAbsoluteBoneTransformsTo(transform);
            Matrix worldPool = Matrix.Identity;

            foreach (ModelMesh mesh in testPool.Meshes)
            {
                worldPool = transform[mesh.ParentBone.Index] * normalScale;
                // The model's own effects are reused, so each parameter is set again for every
                // mesh before that mesh draws. The shader must declare every name used here, and
                // worldIT, the inverse transpose, keeps normals correct under the scale.
                foreach (Effect effect in mesh.Effects)
                {
                    effect.Parameters["wvp"].SetValue(worldPool * view * proj);
                    effect.Parameters["worldI"].SetValue(Matrix.Invert(worldPool));
                    effect.Parameters["worldIT"].SetValue(Matrix.Transpose(Matrix.Invert(worldPool)));
                    effect.Parameters["viewInv"].SetValue(Matrix.Invert(view));
                    effect.Parameters["world"].SetValue(worldPool);
                    effect.Parameters["Culling"].SetValue(1);
                    effect.Parameters["light1Pos"].SetValue(new Vector3(1, 50, 2));
                    effect.Parameters["light1Color"].SetValue(new Vector4(1, 1, 1, 1) * 2);

                }

                mesh.Draw();
            }

            if (poolTypes == SeltanoPoolType.Seltano02)
            {

                tent.Draw2(view,proj);
            }
        }

    }
}
