/*
 * Runs one gameplay session as a screen. LoadContent builds the level, bloom, HUD, pool area,
 * water and building components and registers them with the game, loads fonts and logos, and
 * starts sounds; UnloadContent removes them again and stops sound categories. While the screen is
 * active, each Update shifts the shared input state, copies the level's score and counts into the
 * HUD, and moves the audio listener to the camera. Draw lets the water component set the camera
 * and matrices, hands it three callbacks that render the building and the level's men, then draws
 * the pool area, bloom and a text overlay. The viewMatrix and projectionMatrix fields are shared
 * between Draw, its callbacks and DrawObjects, and every per-frame method relies on LoadContent
 * having filled the component fields first.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using Seltano.GameBase.Cameras;
using Seltano.GameLogic;
using Seltano.GameBase;
using Seltano.Sounds;
using Seltano.GameWorld;
using Seltano.Graphics.Shaders;
using Seltano.HelperClasses;
using Seltano.GameBase.GameWorld;
#endregion

namespace Seltano
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    internal class GameplayScreen2 : GameScreen
    {
        private Random random = new Random();
        
        /// <summary>
        /// Screen-local content manager, created in LoadContent and unloaded in UnloadContent; only
        /// gameFont comes from it, while the other fonts, logos and the foliage model go through
        /// the game's shared Content manager and so stay loaded after this screen unloads.
        /// </summary>
        ContentManager content;
        SpriteFont gameFont;
        Vector2 playerPosition = new Vector2(100, 100);
        Vector2 enemyPosition = new Vector2(100, 100);

        AlignedSpriteBatch spriteBatch;
        SpriteFont generalFont;
        SpriteFont seltanoHeaderFont;
        /// <summary>
        /// Looked up from the game's services in LoadContent and passed to the PoolWater
        /// constructor.
        /// </summary>
        SeltanoGame BGame;

        /// <summary>
        /// Shared camera service; Draw overwrites its position, view and projection every frame
        /// from the water component, and Update reads its position and direction for the audio
        /// listener.
        /// </summary>
        FixedCamera camera;
        public FixedCamera Camera { get { return camera;} }
        /// <summary>
        /// Building component; its BuildingLocation is the 3D position of the two ambient cues
        /// started in LoadContent, and both DrawObjects overloads render it in each water pass.
        /// </summary>
        public NewSeltano3 PoolSideBuilding;
       
        BloomComponent bloom;
        /// <summary>
        /// Set to 2 in LoadContent; later code switches bloom presets directly by index (4 when
        /// inactive, 2 on input) without updating this field.
        /// </summary>
        int bloomSettingsIndex;

        PoolWater water;

        HUD hud;

        Texture2D logo;
        Texture2D logo2;
        Texture2D logo3;
        Vector3 globalLightDirection = new Vector3(0.65f, -0.65f, -0.39f);
        public Vector3 GlobalLightDirection
        {
            get { return globalLightDirection; }
            set { globalLightDirection = value; }
        }
        /// <summary>
        /// Filled by water.GetMatrices in Draw, and again inside the third water callback, then
        /// read by DrawObjects and poolArea.DrawArea; a value set through the property lasts only
        /// until the next Draw overwrites it.
        /// </summary>
        Matrix viewMatrix = Matrix.Identity;
        public Matrix ViewMatrix
        {
            get { return viewMatrix; }
            set { viewMatrix = value; }
        }
        /// <summary>
        /// Filled together with viewMatrix; both DrawObjects overloads use it, including the one
        /// that takes its own view matrix.
        /// </summary>
        Matrix projectionMatrix = Matrix.Identity;
        public Matrix ProjectionMatrix
        {
            get { return projectionMatrix; }
            set { projectionMatrix = value; }
        }
        bool allowShadowMapping = false;
        public bool AllowShadowMapping
        {
            get { return allowShadowMapping; }
            set { allowShadowMapping = value; }
        }
        /// <summary>
        /// Scratch bone array, reallocated to the model's bone count at the start of each
        /// model-drawing method.
        /// </summary>
        Matrix[] transform;
        Model Foliage;
        PoolArea poolArea;
        /// <summary>
        /// Either supplied by a constructor or defaulted in LoadContent; UnloadContent sets it to
        /// null, so Update, HandleInput and Draw must not run on an unloaded screen.
        /// </summary>
        GameLevels level;

        #region Initialization 

        public GameplayScreen2()
        {
            StartScreen();
        }

        /// <summary>
        /// Stores the level to play; a null argument takes the same default in LoadContent as the
        /// parameterless constructor.
        /// </summary>
        public GameplayScreen2(GameLevels levelToLoad)
        {
            level = levelToLoad;
            StartScreen();
        }

        /// <summary>
        /// Shared by both constructors: sets the GameScreen transition lengths, 1.5 s fading in and
        /// 0.5 s fading out, which drive the TransitionPosition and TransitionAlpha values that
        /// Draw uses for the black fade.
        /// </summary>
        private void StartScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Keeps an existing content manager if LoadContent runs again on the same screen.
            if(content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            // Both lookups use "as", so a missing service leaves the field null instead of
            // throwing at this point.
            BGame = (ScreenManager.Game.Services.GetService(typeof(SeltanoGame))) as SeltanoGame;

            camera = ScreenManager.Game.Services.GetService(typeof(FixedCamera)) as FixedCamera;

            // The parameterless constructor names no level: the untimed one is played.
            if (level == null)
                level = new Level1(ScreenManager.Game);
            // Game components update in ascending UpdateOrder, so the level (2) updates before
            // bloom (3).
            ScreenManager.Game.Components.Add(level);
            level.UpdateOrder = 2;

            bloom = new BloomComponent(ScreenManager.Game);
            ScreenManager.Game.Components.Add(bloom);
            bloom.UpdateOrder = 3;
            // Preset 2 is also the one HandleInput restores on active frames; Update switches to
            // preset 4 while the screen is inactive.
            bloomSettingsIndex = 2;
            bloom.Settings = BloomSettings.PresetSettings[bloomSettingsIndex];
            // Hidden so the game does not draw bloom as an ordinary component; Draw calls
            // bloom.Draw itself after the 3D scene.
            bloom.Visible = false;

            hud = new HUD(ScreenManager.Game);
            hud.LoadContents();
            ScreenManager.Game.Components.Add(hud);


            spriteBatch = new AlignedSpriteBatch(ScreenManager.Game.GraphicsDevice);
            gameFont = content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "gamefont");
            generalFont = (ScreenManager.Game).Content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "spriteFontGeneral");
            seltanoHeaderFont = (ScreenManager.Game).Content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "SeltanoHeader");
            logo = (ScreenManager.Game).Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Seltano_logo1");
            logo2 = (ScreenManager.Game).Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Seltano_logo2");
            logo3 = (ScreenManager.Game).Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Seltano_logo3");
            
            poolArea = new PoolArea(ScreenManager.Game);
            // A disabled game component gets no Update calls from the game, but Draw still renders
            // it through DrawArea.
            poolArea.Enabled = false;
            poolArea.LoadContents();
            ScreenManager.Game.Components.Add(poolArea);

            // Adds the service only when none is registered, because AddService throws on a
            // duplicate type; UnloadContent removes it again, so the screen can be loaded more
            // than once.
            if (!(ScreenManager.Game.Services.GetService(typeof(PoolArea))
             is PoolArea))
            {
                ScreenManager.Game.Services.AddService(typeof(PoolArea), poolArea);
            }

            water = new PoolWater(ScreenManager.Game, BGame);
            ScreenManager.Game.Components.Add(water);
            water.UsingPool1 = false;
            PoolSideBuilding = new NewSeltano3(ScreenManager.Game);
            ScreenManager.Game.Components.Add(PoolSideBuilding);
            Foliage = ScreenManager.Game.Content.Load<Model>(AssetsPaths.GAMEWORLD_DIRECTORY + "Foliage01");

            // The level loads its content only after the pool area, water and building have been
            // created and added.
            level.LoadContents();

            // One plain cue plus two 3D cues placed at the building, which are heard relative to
            // the listener that Update moves with the camera.
            Sound.Play("diving-turtle");
            Sound.Play3DCue("background001", PoolSideBuilding.BuildingLocation);
            Sound.Play3DCue("water-stream-1", PoolSideBuilding.BuildingLocation);

            // Tells the game loop to disregard the time spent loading, so the first Update does
            // not see one long elapsed interval.
            ScreenManager.Game.ResetElapsedTime();
        }
        #endregion


        /// <summary>
        /// Unloads graphics content for this game screen.
        /// </summary>
        public override void UnloadContent()
        {
            // Each component is removed from Components and its field nulled, so a repeated call
            // skips it; level and HUD are also disabled and asked to unload their own content.
            if (water != null)
            {
                ScreenManager.Game.Components.Remove(water);
                water = null;
            }

            if (bloom != null)
            {
                ScreenManager.Game.Components.Remove(bloom);
                bloom = null;
            }

            if (poolArea != null)
            {
                // The service entry is removed before the component, matching the conditional add
                // in LoadContent.
                if (ScreenManager.Game.Services.GetService(typeof(PoolArea))
                   is PoolArea)
                {
                    ScreenManager.Game.Services.RemoveService(typeof(PoolArea));
                }
                ScreenManager.Game.Components.Remove(poolArea);
                poolArea.UnLoad();
                poolArea = null;
            }

            if (PoolSideBuilding != null)
            {
                ScreenManager.Game.Components.Remove(PoolSideBuilding);
                PoolSideBuilding = null;
            }

            if (level != null)
            {
                ScreenManager.Game.Components.Remove(level);
                level.Enabled = false;
                level.UnLoad();
                level = null;
            }


            if (hud != null)
            {
                ScreenManager.Game.Components.Remove(hud);
                hud.Enabled = false;
                hud.UnLoad();
                hud = null;
            }

            
            // Stops three sound categories, then calls Sound.Update once so the stop requests are
            // processed without waiting for this screen's Update, which will not run again.
            Sound.StopCategory("Music");
            Sound.StopCategory("Interface");
            Sound.StopCategory("Default");
            Sound.Update();

            // Releases only what this manager loaded (gameFont); assets from
            // ScreenManager.Game.Content are untouched.
            content.Unload();
        }
        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // The base call updates the transition and the state that IsActive reports, so it runs
            // before the IsActive check.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                // Moves the current input states into the "last" slots before polling, so code
                // comparing last and current sees a one-frame change; both are static on
                // SeltanoGame and shared with any other reader.
                SeltanoGame.lastKeyboardState = SeltanoGame.currentKeyboardState;
                SeltanoGame.lastGamePadState = SeltanoGame.currentGamePadState;

                SeltanoGame.currentKeyboardState = Keyboard.GetState();
                SeltanoGame.currentGamePadState = GamePad.GetState(PlayerIndex.One); 

                // The HUD only holds copies, refreshed from the level on every active frame.
                hud.PlayerScore = level.PlayerScore;

                hud.TotalArch_Angels = level.TotalArch_Angels;
                hud.Total_Blind = level.Total_Blind;
                hud.Total_Demoniac = level.Total_Demoniac;
                hud.Total_Leprous = level.Total_Leprous;
                hud.Total_Minor = level.Total_Minor;
                hud.Total_Palsy = level.Total_Palsy;
                // Two lines, summary then warning, joined by a newline; an empty warning leaves a
                // blank second line.
                hud.LowerPaneMessage = level.PatientsSummary + "\n" + level.WarningMessage;
                hud.CurrentPlayerIcon = level.CurrentManType;

                // The listener follows the camera position and facing, so the cues placed at the
                // building change with the view.
                Sound.Listener.Position = Camera.Position;
                Sound.Listener.Forward = Camera.DirectionVector;
                Sound.Update();
            }
            else
            {
                // While inactive (paused or covered) the water stops updating and bloom uses
                // preset 4; HandleInput restores water and preset 2 on the next active frame
                // without a pause request.
                if (water != null)
                {
                    water.Enabled = false;
                    bloom.Settings = BloomSettings.PresetSettings[4];
                }
            }
        }
        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Once the level reports PlayerDone, pause leaves for the main menu through the
            // loading screen, and the return skips the rest of the method.
            if (input.PauseGame && level.PlayerDone)
            {
                Sound.Play("ButtonClick1");
                LoadingScreen.Load(ScreenManager, false, new GameScreen[] {new BackgroundScreen(), new MainMenuScreen()});
                return;
            }
            else if (input.PauseGame)
            {
                // Otherwise pause only stacks the pause menu on top; this screen stays loaded and
                // becomes inactive.
                Sound.Play("ButtonClick1");
                ScreenManager.AddScreen(new PauseMenuScreen());
            }
            else
            {
                // Any frame without a pause request undoes what Update did while inactive.
                water.Enabled = true;
                bloom.Settings = BloomSettings.PresetSettings[2];
            }

            for (int x = 0; x <= Gamer.SignedInGamers.Count; x++)
            {
            }
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Clears colour to gray and depth to 1, the far plane, before any 3D drawing.
            ScreenManager.Game.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Gray, 1, 0);

            bloom.Visible = false;

                // Puts back opaque 3D states, since the sprite batch at the end of the previous
                // frame changes blend and sampler state.
                ScreenManager.Game.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;
                ScreenManager.Game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                
                // The water component decides the camera: its position and matrices become both
                // the camera's and this screen's shared fields for the frame.
                camera.Position = water.GetCameraPosition();
                water.GetMatrices(out viewMatrix, out projectionMatrix);
                camera.View = viewMatrix;
                camera.Projection = projectionMatrix;

                // The first callback draws with the current fields; the second passes
                // water.GetMatrices2 as the view; the third reads the matrices from water again
                // before drawing.
                water.Draw(
                    delegate { DrawObjects(gameTime); },
                    delegate { DrawObjects(gameTime, water.GetMatrices2()); },
                    delegate
                    {
                        water.GetMatrices(out viewMatrix, out projectionMatrix);
                        DrawObjects(gameTime);
                    });

                // The pool area is drawn after the water passes with non-premultiplied blending,
                // using viewMatrix and projectionMatrix as the last GetMatrices call left them.
                ScreenManager.Game.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
                poolArea.DrawArea(viewMatrix, projectionMatrix);


            // Bloom is drawn after the 3D scene and before the sprite overlay.
            bloom.Draw(gameTime);

            

            // Each text below is drawn twice, a black copy offset down or right first and the
            // coloured copy over it, giving a drop shadow.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            Rectangle safeArea = ExtraFunctions.SimulateSafeArea(ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea);
            hud.DrawHUD(spriteBatch, safeArea, gameTime);

            string message = poolArea.TotalAngels.ToString();
            // The status area appears only when the level has a message: the message itself once
            // GamePlayDuration is 0 or below, otherwise the remaining duration truncated by the
            // int cast, so 12.8 shows as "12".
            if (level.GameStatusMessage != "")
            {
                if (level.GamePlayDuration <= 0)
                {
                    spriteBatch.DrawString(generalFont, level.GameStatusMessage, new Vector2(safeArea.X + 4, safeArea.Y + 74), Color.Black, Alignment.Left);
                    spriteBatch.DrawString(generalFont, level.GameStatusMessage, new Vector2(safeArea.X, safeArea.Y + 70), Color.Yellow, Alignment.Left);

                }
                else
                {
                    spriteBatch.DrawString(generalFont, ((int)level.GamePlayDuration).ToString(), new Vector2(safeArea.X + 4, safeArea.Y + 74), Color.Black, Alignment.Left);
                    spriteBatch.DrawString(generalFont, ((int)level.GamePlayDuration).ToString(), new Vector2(safeArea.X, safeArea.Y + 70), Color.Yellow, Alignment.Left);

                }
            }

            // Origin X is half the unscaled width and Y is 0, so the title's top centre sits at
            // the screen centre; for a 400 px wide string the origin is 200 and at scale .75 it
            // covers 150 px either side of the centre.
            message = "Pool of Seltano";

            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;
            Vector2 fontSize = seltanoHeaderFont.MeasureString(message);
            Vector2 fontOrigin = fontSize;
            fontOrigin.X = fontOrigin.X / 2;
            fontOrigin.Y = 0;
            spriteBatch.DrawString(seltanoHeaderFont, message, new Vector2(viewport.Width / 2, safeArea.Y + 7f), Color.Black, 0, fontOrigin, .75f, 0, 0);
            spriteBatch.DrawString(seltanoHeaderFont, message, new Vector2(viewport.Width / 2, safeArea.Y + 5f), Color.LightYellow, 0, fontOrigin, .75f, 0, 0);


            // Smaller second header at scale .45, placed slightly above the safe area's top edge,
            // with its shadow 2 px below.
            message = "Azubi's";
            fontSize = seltanoHeaderFont.MeasureString(message);
            fontOrigin = fontSize;
            fontOrigin.X = fontOrigin.X / 2;
            fontOrigin.Y = 0;
            spriteBatch.DrawString(seltanoHeaderFont, message, new Vector2(viewport.Width / 2, safeArea.Y - 3f), Color.Black, 0, fontOrigin, .45f, 0, 0);
            spriteBatch.DrawString(seltanoHeaderFont, message, new Vector2(viewport.Width / 2, safeArea.Y - 5f), Color.LightYellow, 0, fontOrigin, .45f, 0, 0);

            spriteBatch.End();

            // Game-over flags are only ever set to true here, once the level reports PlayerDone.
            if (level.PlayerDone)
            {
                water.IsGameOver = level.PlayerDone;
                hud.IsGameOver = level.PlayerDone;
            }

            // Restores opaque 3D states after the sprite batch, so drawing after this screen
            // starts from them.
            ScreenManager.Game.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;
            ScreenManager.Game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;


            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }
        #endregion

        #region   DrawModel
        /// <summary>
        /// Draws a model with a custom effect: each mesh's world is its absolute bone transform
        /// times world, and the wvp, inverse, inverse-transpose, inverse-view and world matrices
        /// are set per effect; Culling is 1 for any nonzero tech, else 0.
        /// </summary>
        private void DrawModel(Model model, int tech,
                       Matrix world, Matrix view, Matrix proj, float rot)
        {
            transform = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transform);

            Matrix meshWorld = Matrix.Identity;

            foreach (ModelMesh modelMesh in model.Meshes)
            {
                meshWorld = (transform[modelMesh.ParentBone.Index]) * world;
                foreach (Effect currentEffect in modelMesh.Effects)
                {
                    currentEffect.Parameters["wvp"].SetValue(meshWorld * view * proj);
                    // The inverse-transpose of the world matrix is the usual matrix for
                    // transforming normals, and the inverse view gives the camera's world-space
                    // placement.
                    currentEffect.Parameters["worldI"].SetValue(
                        Matrix.Invert(meshWorld));
                    currentEffect.Parameters["worldIT"].SetValue(
                        Matrix.Transpose(Matrix.Invert(meshWorld)));
                    currentEffect.Parameters["viewInv"].SetValue(
                        Matrix.Invert(view));
                    currentEffect.Parameters["world"].SetValue(meshWorld);
                    if (tech != 0)
                    {
                        currentEffect.Parameters["Culling"].SetValue(1);
                    }
                    else
                    {
                        currentEffect.Parameters["Culling"].SetValue(0);
                    }

                    currentEffect.Parameters["light1Color"].SetValue(
                        new Vector4(2.0f, 2.0f, 2.0f, 1.0f));
                    modelMesh.Draw();
                }
            }
        }
        #endregion

        #region   DrawModel2
        /// <summary>
        /// Draws with BasicEffect default lighting after a yaw of rot degrees about Y applied
        /// before world, so rot 90 turns the model a quarter turn; the foreach cast throws
        /// InvalidCastException if a mesh effect is not a BasicEffect.
        /// </summary>
        private void DrawModel2(Model model, int tech,
                               Matrix world, Matrix view, Matrix proj, float rot)
        {
            transform = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transform);

            Matrix meshWorld = Matrix.Identity;
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;

            foreach (ModelMesh modelMesh in model.Meshes)
            {
                Matrix rotatedWorld = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(rot), MathHelper.ToRadians(0), MathHelper.ToRadians(0)) * world;

                meshWorld = (transform[modelMesh.ParentBone.Index]) * rotatedWorld;
                foreach (BasicEffect currentEffect in modelMesh.Effects)
                {

                    currentEffect.EnableDefaultLighting();
                    currentEffect.View = view;
                    currentEffect.Projection = proj;
                    currentEffect.World = meshWorld;
                    modelMesh.Draw();
                }
            }
        }
        #endregion

        #region   DrawFoliage
        /// <summary>
        /// Same steps as DrawModel2, including the yaw by rot degrees and the BasicEffect
        /// requirement.
        /// </summary>
        private void DrawFoliage(Model model, int tech,
                               Matrix world, Matrix view, Matrix proj, float rot)
        {
            transform = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transform);

            Matrix meshWorld = Matrix.Identity;
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;

            foreach (ModelMesh modelMesh in model.Meshes)
            {
                Matrix rotatedWorld = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(rot), MathHelper.ToRadians(0), MathHelper.ToRadians(0)) * world;

                meshWorld = (transform[modelMesh.ParentBone.Index]) * rotatedWorld;
                foreach (BasicEffect currentEffect in modelMesh.Effects)
                {

                    currentEffect.EnableDefaultLighting();
                    currentEffect.View = view;
                    currentEffect.Projection = proj;
                    currentEffect.World = meshWorld;
                    modelMesh.Draw();
                }
            }
        }
        #endregion

        #region DrawObjects
        /// <summary>
        /// Draws the building and then the level's men using the shared viewMatrix and
        /// projectionMatrix fields as Draw and the water callbacks left them.
        /// </summary>
        private void DrawObjects(GameTime time)
        {
            PoolSideBuilding.DrawBuilding(viewMatrix,projectionMatrix, 1.0f);
            Matrix worldmatrix = Matrix.Identity;
            Matrix worldmatrix2 = Matrix.CreateScale(.01f) * Matrix.CreateRotationY(MathHelper.ToRadians(90));
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;
            level.DrawMen(time);
        }
        
        /// <summary>
        /// Draws the same objects with a given view, switching camera.View to it for the men and
        /// back to viewMatrix afterwards, so code after this pass sees the frame's main view again.
        /// </summary>
        private void DrawObjects(GameTime time, Matrix prefViewMatrix)
        {
            PoolSideBuilding.DrawBuilding(prefViewMatrix, projectionMatrix, 1.0f);
            Matrix worldmatrix = Matrix.Identity;
            Matrix worldmatrix2 = (Matrix.CreateScale(.01f) * Matrix.CreateRotationY(MathHelper.ToRadians(90)));
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;

            camera.View = prefViewMatrix;
            level.DrawMen(time);
            camera.View = viewMatrix;
        }
        #endregion
    }
}
