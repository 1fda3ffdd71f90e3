#region File Description
//-----------------------------------------------------------------------------
// GameplayScreen.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Seltano.HelperClasses;
using Seltano.Graphics.Shaders;
using Seltano.GameLogic;
using Seltano.Sounds;
using Seltano.GameWorld;
using Seltano.GameBase.Cameras;
using Seltano.GameBase.GameWorld;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Seltano
{
    /// <summary>
    /// This screen implements the actual game play: it loads the level,
    /// the pool water, the building and the HUD, and draws the scene.
    /// </summary>
    internal class GameplayScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Screen-owned content manager, created on the first LoadContent and emptied at the end of
        /// UnloadContent. Only gameFont is loaded through it; the other fonts, textures and the
        /// foliage model come from Game.Content, so unloading this manager leaves them in place.
        /// </summary>
        ContentManager content;
        SpriteFont gameFont;

        /// <summary>
        /// Draws the HUD and the text overlay in Draw, using the overload that takes an Alignment.
        /// </summary>
        AlignedSpriteBatch spriteBatch;
        SpriteFont generalFont;
        SpriteFont seltanoHeaderFont;
        Vector2 playerPosition = new Vector2(100, 100);
        Vector2 enemyPosition = new Vector2(100, 100);

        Random random = new Random();

        /// <summary>
        /// Shared between Draw and both DrawObjects overloads: Draw fills them from
        /// water.GetMatrices each frame, and the third water delegate fills them again, so
        /// DrawObjects and poolArea.DrawArea read whatever values were set last.
        /// </summary>
        Matrix viewMatrix = Matrix.Identity;
        Matrix projectionMatrix = Matrix.Identity;

        /// <summary>
        /// Fetched from the service container in LoadContent and passed to the PoolWater
        /// constructor.
        /// </summary>
        SeltanoGame BGame;
        FixedCamera camera;
        public NewSeltano2 PoolSideBuilding;
        BloomComponent bloom;
        /// <summary>
        /// Index into BloomSettings.PresetSettings, set to 2 in LoadContent; Update and HandleInput
        /// switch presets with the literals 4 and 2 directly and do not use this field.
        /// </summary>
        int bloomSettingsIndex;
        PoolWater water;

        HUD hud;

        Texture2D logo;
        Texture2D logo2;
        Texture2D logo3;
        bool allowShadowMapping = false;

        /// <summary>
        /// Reallocated on every DrawModel, DrawModel2 or DrawFoliage call and sized to that model's
        /// bone count, so it only holds the transforms of the model drawn most recently.
        /// </summary>
        Matrix[] transform;
        Model Foliage;
        PoolArea poolArea;
        GameLevels level;
        Song gameMusic;



        #endregion

        #region Properties


        /// <summary>
        /// Returns the fixed camera that is shared by this screen and the HUD object.
        /// </summary>
        public FixedCamera Camera
        {
            // Null until LoadContent reads the FixedCamera service; Draw and Update dereference it
            // without a check.
            get { return camera; }
        }

        /// <summary>
        /// The lights direction for shadow mapping.
        /// </summary>
        Vector3 globalLightDirection = new Vector3(0.65f, -0.65f, -0.39f);
        public Vector3 GlobalLightDirection
        {
            get { return globalLightDirection; }
            set { this.globalLightDirection = value; }
        }

        /// <summary>
        /// The current views matrix.
        /// </summary>
        public Matrix ViewMatrix
        {
            get { return viewMatrix; }
            set { viewMatrix = value; }
        }

        /// <summary>
        /// The current projection matrix.
        /// </summary>
        public Matrix ProjectionMatrix
        {
            get { return projectionMatrix; }
            set { projectionMatrix = value; }
        }

        /// <summary>
        /// Gets/sets whether or not shadow mapping is currently enabled.
        /// </summary>
        public bool AllowShadowMapping
        {
            get { return allowShadowMapping; }
            set { allowShadowMapping = value; }
        }
        #endregion

        #region Initialization

        public GameplayScreen()
        {
            StartScreen();
        }

        /// <summary>
        /// The given level is stored here, and LoadContent adds it to Game.Components and loads it.
        /// From then on the screen owns it: UnloadContent removes it, disables it, unloads it and
        /// clears the field.
        /// </summary>
        public GameplayScreen(GameLevels levelToLoad)
        {
            level = levelToLoad;
            StartScreen();
        }
     

        private void StartScreen()
        {
            // These durations drive TransitionPosition, which makes Draw fade the back buffer to
            // black over 1.5 s when the screen opens and 0.5 s when it closes.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // The null check makes a second LoadContent reuse the existing manager rather than
            // create another.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            // The "as" casts yield null if a service is not registered, and nothing here checks
            // for that before camera and BGame are used.
            BGame = ScreenManager.Game.Services.GetService(typeof(SeltanoGame)) as SeltanoGame;
            camera = ScreenManager.Game.Services.GetService(typeof(FixedCamera)) as FixedCamera;

            // The parameterless constructor names no level: the untimed one is played.
            if (level == null)
                level = new Level1(ScreenManager.Game);
            // The level and bloom get UpdateOrder 2 and 3, so the game updates the level before
            // the bloom component. The HUD, the pool area, the water and the building keep their
            // default order.
            ScreenManager.Game.Components.Add(level);
            level.UpdateOrder = 2;

            bloom = new BloomComponent(ScreenManager.Game);
            ScreenManager.Game.Components.Add(bloom);
            bloom.UpdateOrder = 3;

            // Preset 2 is the one HandleInput restores whenever input arrives without a pause, and
            // Update switches to preset 4 while the screen is inactive.
            bloomSettingsIndex = 2;
            bloom.Settings = BloomSettings.PresetSettings[bloomSettingsIndex];

            // Hidden so the game's own draw pass skips it. Draw calls bloom.Draw itself after the
            // scene is rendered, and it sets Visible to false again on every frame.
            bloom.Visible = false;

            

            // The HUD loads its content before it is added as a component, so it is ready by the
            // first frame in which Update writes to it.
            hud = new HUD(ScreenManager.Game);
            hud.LoadContents();
            ScreenManager.Game.Components.Add(hud);




            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new AlignedSpriteBatch(ScreenManager.Game.GraphicsDevice);

            gameFont = content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "gamefont");
            generalFont = ScreenManager.Game.Content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "spriteFontGeneral");
            seltanoHeaderFont = ScreenManager.Game.Content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "SeltanoHeader");

            logo = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Seltano_logo1");
            logo2 = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Seltano_logo2");
            logo3 = ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Seltano_logo3");

            


            // Disabled so the game loop does not update it; Draw renders it directly through
            // DrawArea.
            poolArea = new PoolArea(ScreenManager.Game);
            poolArea.Enabled = false;
            poolArea.LoadContents();
            ScreenManager.Game.Components.Add(poolArea);

            // GameServiceContainer.AddService throws if the type is already registered, so the
            // pool area is registered only when no PoolArea service exists yet.
            if (ScreenManager.Game.Services.GetService(typeof(PoolArea)) as PoolArea == null)
            {
                ScreenManager.Game.Services.AddService(typeof(PoolArea), poolArea);
            }

            
            // UsingPool1 is set after the water is added to the components and before the first
            // Draw.
            water = new PoolWater(ScreenManager.Game, BGame);
            ScreenManager.Game.Components.Add(water);
            
            water.UsingPool1 = true;
            // The building must exist before the 3D cues below, because they are positioned at its
            // BuildingLocation.
            PoolSideBuilding = new NewSeltano2(ScreenManager.Game);
            ScreenManager.Game.Components.Add(PoolSideBuilding);


            Foliage =
                ScreenManager.Game.Content.Load<Model>(AssetsPaths.GAMEWORLD_DIRECTORY + "Foliage01");
            // The level is loaded only after the water, building and pool area are in place, and
            // after the level has been added to Components.
            level.LoadContents();


            Sound.Play("diving-turtle");
            Sound.Play3DCue("background001", PoolSideBuilding.BuildingLocation);
            Sound.Play3DCue("water-stream-1", PoolSideBuilding.BuildingLocation);
            // Resets the game clock so the time spent loading does not show up as one very long
            // first frame.
            ScreenManager.Game.ResetElapsedTime();
        }

        

        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Each component is removed from Game.Components and its field cleared. The null
            // checks skip any part that was already released or never created.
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

            // A loaded song is stopped in the MediaPlayer before it is disposed.
            if (gameMusic != null)
            {
                MediaPlayer.Stop();
                gameMusic.Dispose();
            }

            if (poolArea != null)
            {
                // The PoolArea service is removed only when present, matching the conditional
                // registration in LoadContent.
                if (ScreenManager.Game.Services.GetService(typeof(PoolArea)) as PoolArea != null)
                {
                    ScreenManager.Game.Services.RemoveService(typeof(PoolArea));
                }
                // The pool area is taken out of the component list before it is unloaded, so the
                // game no longer holds it while it releases content.
                ScreenManager.Game.Components.Remove(poolArea);
                poolArea.UnLoad();
                poolArea = null;
            }
            
            

            if (PoolSideBuilding != null)
            {
                ScreenManager.Game.Components.Remove(PoolSideBuilding);
                PoolSideBuilding = null;
            }

            // The level is disabled before UnLoad so the game stops updating it during teardown.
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

            // The three sound categories are stopped, and then Sound.Update runs once more, the
            // same call Update makes on each active frame.
            Sound.StopCategory("Music");
            Sound.StopCategory("Interface");
            Sound.StopCategory("Default");
            Sound.Update();
            // This frees gameFont; the assets loaded through Game.Content stay loaded.
            content.Unload();
        }

        #endregion


        #region Update and Draw

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // The base update advances the transition and sets IsActive, which decides which
            // branch below runs.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
               
                // The current states move into the "last" slots before the new ones are read, so
                // code that compares current with last can spot a press that began this frame.
                // These are static fields on SeltanoGame, shared game-wide.
                SeltanoGame.lastKeyboardState = SeltanoGame.currentKeyboardState;
                SeltanoGame.lastGamePadState = SeltanoGame.currentGamePadState;
                SeltanoGame.currentKeyboardState = Keyboard.GetState();
                SeltanoGame.currentGamePadState = GamePad.GetState(PlayerIndex.One);

                // The HUD holds no reference to the level; its counters and icon are copied from
                // the level on every active frame.
                hud.PlayerScore = level.PlayerScore;

                hud.TotalArch_Angels = level.TotalArch_Angels;
                hud.Total_Blind = level.Total_Blind;
                hud.Total_Demoniac = level.Total_Demoniac;
                hud.Total_Leprous = level.Total_Leprous;
                hud.Total_Minor = level.Total_Minor;
                hud.Total_Palsy = level.Total_Palsy;


                // Shows the patients summary above the warning message, separated by a newline.
                hud.LowerPaneMessage = level.PatientsSummary + "\n" + level.WarningMessage;

                hud.CurrentPlayerIcon = level.CurrentManType;

                // Keeps the audio listener at the camera, so the 3D cues started at the building's
                // location are heard relative to the player's view.
                Sound.Listener.Position = Camera.Position;
                Sound.Listener.Forward = Camera.DirectionVector;
                Sound.Update();
            }
            else
            {
                // While inactive, for example under the pause menu, the water is disabled and
                // bloom switches to preset 4. HandleInput switches both back on the first input
                // that is not a pause.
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

            // After the level reports PlayerDone, the pause input quits to the main menu through
            // the loading screen rather than opening the pause menu.
            if (input.PauseGame && level.PlayerDone)
            {
                Sound.Play("ButtonClick1");
                LoadingScreen.Load(ScreenManager, false,
                           new BackgroundScreen(),
                           new MainMenuScreen());
                return;
            }
            else if (input.PauseGame)
            {
                Sound.Play("ButtonClick1");
                ScreenManager.AddScreen(new PauseMenuScreen());
            }
            else
            {
                // Any input that is not a pause re-enables the water and restores bloom preset 2,
                // undoing what Update set while the screen was inactive.
                water.Enabled = true;
                bloom.Settings = BloomSettings.PresetSettings[2];
            }



            for (int i = 0; i <= Gamer.SignedInGamers.Count; i++)
            {
            }
        }


        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The colour buffer is cleared to gray and the depth buffer to 1, the far plane.
            ScreenManager.Game.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer,
                                                    Color.Gray, 1f, 0);

            // The device states are reset at the start of every frame, because the SpriteBatch at
            // the end of the last frame changed them.
            bloom.Visible = false;
            ScreenManager.Game.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;
            ScreenManager.Game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearClamp;

            // The camera position and matrices come from the water and are copied to the shared
            // camera, so anything reading camera.View or camera.Projection matches the fields used
            // here.
            camera.Position = water.GetCameraPosition();

            water.GetMatrices(out viewMatrix, out projectionMatrix);

            camera.View = viewMatrix;
            camera.Projection = projectionMatrix;

            // The water runs three scene callbacks. The first draws with the current fields. The
            // second draws with the view from water.GetMatrices2. The third first reloads
            // viewMatrix and projectionMatrix from the water and then draws, so the fields
            // afterwards hold what the water reported at that point.
            water.Draw(
                delegate
                {
                    DrawObjects(gameTime);
                },
                 delegate
                 {
                     DrawObjects(gameTime, water.GetMatrices2());
                 },
                 delegate
                 {
                     water.GetMatrices(out viewMatrix, out projectionMatrix);
                     DrawObjects(gameTime);
                 }
                    );
                


            // The pool area is drawn over the rendered water with non-premultiplied blending,
            // using the matrices the last callback left in the fields.
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
            poolArea.DrawArea(viewMatrix, projectionMatrix);


            // Called explicitly, because the component is kept invisible to the game's own draw
            // pass.
            bloom.Draw(gameTime);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            // ExtraFunctions.SimulateSafeArea derives the rectangle that every HUD and text
            // position below is measured from.
            Rectangle titleSafeArea = ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea;
            Rectangle SafeArea = ExtraFunctions.SimulateSafeArea(titleSafeArea);

            string message = "";
            hud.DrawHUD(spriteBatch, SafeArea, gameTime);
            
            message = poolArea.TotalAngels.ToString();

            // An empty status message draws nothing. A remaining duration of 0 or less shows the
            // message itself; otherwise the countdown is truncated to whole seconds, so 12.7 shows
            // "12". Each text is drawn first in black, 4 px right and down, and then in yellow on
            // top as a drop shadow.
            if (level.GameStatusMessage != "")
            {
                if (level.GamePlayDuration <= 0)
                {
                    spriteBatch.DrawString(generalFont, level.GameStatusMessage, new Vector2(SafeArea.X + 4, SafeArea.Y + 74), Color.Black,
                                           Alignment.Left);
                    spriteBatch.DrawString(generalFont, level.GameStatusMessage, new Vector2(SafeArea.X, SafeArea.Y + 70), Color.Yellow,
                                           Alignment.Left);
                }
                else
                {
                    spriteBatch.DrawString(generalFont, ((int)(level.GamePlayDuration)).ToString(), new Vector2(SafeArea.X + 4, SafeArea.Y + 74), Color.Black,
                                           Alignment.Left);
                    spriteBatch.DrawString(generalFont, ((int)(level.GamePlayDuration)).ToString(), new Vector2(SafeArea.X, SafeArea.Y + 70), Color.Yellow,
                                           Alignment.Left);
                }
            }


            // The origin is set to half the measured width, so the title is centred on
            // viewport.Width / 2; at a width of 1280 that is x = 640. The offset is scaled by 0.75
            // together with the glyphs, so the centring still holds. The black copy sits 2 px
            // lower as a shadow.
            message = "Pool of Seltano";
            Vector2 size = seltanoHeaderFont.MeasureString(message);
            Vector2 offset = new Vector2(size.X / 2f, 0f);
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            spriteBatch.DrawString(seltanoHeaderFont, message, new Vector2(viewport.Width / 2, SafeArea.Y + 7), Color.Black, 0, offset, .75f, SpriteEffects.None, 0);
            spriteBatch.DrawString(seltanoHeaderFont, message, new Vector2(viewport.Width / 2, SafeArea.Y + 5), Color.LightYellow, 0, offset, .75f, SpriteEffects.None, 0);

            // The smaller caption uses scale 0.45 and sits 8 px above the title. It is centred the
            // same way and shadowed 2 px lower.
            message = "Azubi's";
            size = seltanoHeaderFont.MeasureString(message);
            offset = new Vector2(size.X / 2f, 0f);
            spriteBatch.DrawString(seltanoHeaderFont, message, new Vector2(viewport.Width / 2, SafeArea.Y - 3), Color.Black, 0, offset, .45f, SpriteEffects.None, 0);
            spriteBatch.DrawString(seltanoHeaderFont, message, new Vector2(viewport.Width / 2, SafeArea.Y - 5), Color.LightYellow, 0, offset, .45f, SpriteEffects.None, 0);



            spriteBatch.End();

            // The game-over flags are pushed to the water and HUD only once PlayerDone becomes
            // true; nothing here sets them back to false.
            if (level.PlayerDone)
            {
                water.IsGameOver = level.PlayerDone;
                hud.IsGameOver = level.PlayerDone;
            }

            // The 3D render states are restored after the SpriteBatch so the next frame and other
            // drawable components start from opaque, depth-tested, clamped sampling.
            ScreenManager.Game.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;
            ScreenManager.Game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearClamp;

            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        #endregion


        #region My Draw things
        /// <summary>
        /// Draws a model with its own effect parameters.
        /// </summary>
        /// <param name="model">The model to be drawn</param>
        /// <param name="tech">0 - default culling, any other value - culling mode 1</param>
        /// <param name="world">The world matrix for the model</param>
        /// <param name="view">The view matrix for the model</param>
        /// <param name="proj">The projection matrix for the model</param>
        private void DrawModel(Model model, int tech, Matrix world, Matrix view, Matrix proj, float rot)
        {
            // Each mesh's world is its absolute bone transform times the given world. The effect
            // must expose every named parameter, because the XNA parameter indexer returns null
            // for an unknown name and SetValue would then throw. The world inverse-transpose is
            // set for transforming normals, and Culling is 1 for any nonzero tech and 0 otherwise.
            transform = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transform); Matrix shadowWorld = Matrix.Identity;
            foreach (ModelMesh mesh in model.Meshes)
            {
                shadowWorld = transform[mesh.ParentBone.Index] * world;
                foreach (Effect effect in mesh.Effects)
                {
                    effect.Parameters["wvp"].SetValue(shadowWorld * view * proj);
                    effect.Parameters["worldI"].SetValue(Matrix.Invert(shadowWorld));
                    effect.Parameters["worldIT"].SetValue(Matrix.Transpose(Matrix.Invert(shadowWorld)));
                    effect.Parameters["viewInv"].SetValue(Matrix.Invert(view));
                    effect.Parameters["world"].SetValue(shadowWorld);
                    if (tech != 0)
                    {
                        effect.Parameters["Culling"].SetValue(1);
                    }
                    else
                    {
                        effect.Parameters["Culling"].SetValue(0);
                    }
                    effect.Parameters["light1Color"].SetValue(new Vector4(2f, 2f, 2f, 1f));
                    mesh.Draw();
                }
            }
        }



        /// <summary>
        /// Draws a model with basic effects, rotated around the Y axis.
        /// </summary>
        /// <param name="model">The model to be drawn</param>
        /// <param name="tech">Not used</param>
        /// <param name="world">The world matrix for the model</param>
        /// <param name="view">The view matrix for the model</param>
        /// <param name="proj">The projection matrix for the model</param>
        private void DrawModel2(Model model, int tech, Matrix world, Matrix view, Matrix proj, float rot)
        {
            transform = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transform); 
            Matrix shadowWorld = Matrix.Identity;
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;



            foreach (ModelMesh mesh in model.Meshes)
            {
                // Yaw by rot degrees about Y, applied before the world matrix, so the model turns
                // about its own origin; rot = 90 gives a quarter turn.
                Matrix wRotation = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(rot), MathHelper.ToRadians(0f), MathHelper.ToRadians(0f));
                Matrix Rworld = wRotation * world;
                shadowWorld = transform[mesh.ParentBone.Index] * Rworld;
                // The foreach casts every effect to BasicEffect, so a mesh using any other effect
                // type throws InvalidCastException.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.View = view;
                    effect.Projection = proj;
                    effect.World = shadowWorld;
                    mesh.Draw();
                }
            }
            

        }

        /// <summary>
        /// Draws the foliage model with basic effects, rotated around the Y axis.
        /// </summary>
        /// <param name="model">The model to be drawn</param>
        /// <param name="tech">Not used</param>
        /// <param name="world">The world matrix for the model</param>
        /// <param name="view">The view matrix for the model</param>
        /// <param name="proj">The projection matrix for the model</param>
        private void DrawFoliage(Model model, int tech, Matrix world, Matrix view, Matrix proj, float rot)
        {
            // Same steps as DrawModel2: absolute bone transforms, a yaw of rot degrees ahead of
            // the world matrix, and default BasicEffect lighting with the given view and
            // projection.
            transform = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transform); 
            Matrix shadowWorld = Matrix.Identity;
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;



            foreach (ModelMesh mesh in model.Meshes)
            {
                Matrix wRotation = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(rot), MathHelper.ToRadians(0f), MathHelper.ToRadians(0f));
                Matrix Rworld = wRotation * world;
                shadowWorld = transform[mesh.ParentBone.Index] * Rworld;
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.View = view;
                    effect.Projection = proj;
                    effect.World = shadowWorld;
                    mesh.Draw();
                }
            }
            

        }


        #endregion


        #region Draw scene objects

        /// <summary>
        /// Draws the building, the foliage and then the level's men, all with the shared viewMatrix
        /// and projectionMatrix fields.
        /// </summary>
        private void DrawObjects(GameTime time)
        {
            PoolSideBuilding.DrawBuilding(viewMatrix, projectionMatrix, 1f);

            Matrix foliageWorld;

            foliageWorld = Matrix.Identity;
            // Scaling is applied before the rotation: a vertex 100 units from the origin ends up 1
            // unit away, then turned 90 degrees about Y. The identity assigned just above is
            // overwritten here.
            foliageWorld = Matrix.CreateScale(.01f) * Matrix.CreateRotationY(MathHelper.ToRadians(90));
            DrawFoliage(Foliage, 0,foliageWorld, viewMatrix, projectionMatrix, 0);


            // The blend state is set back to opaque before the men are drawn.
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;

            level.DrawMen(time);
        }

        /// <summary>
        /// Draws the same objects with an alternate view. camera.View is swapped for prefViewMatrix
        /// during DrawMen and then set back from the viewMatrix field, which Draw has already
        /// copied into the camera.
        /// </summary>
        private void DrawObjects(GameTime time, Matrix prefViewMatrix)
        {
            PoolSideBuilding.DrawBuilding(prefViewMatrix, projectionMatrix, 1f);

            Matrix foliageWorld;

            foliageWorld = Matrix.Identity;
            foliageWorld = Matrix.CreateScale(.01f) * Matrix.CreateRotationY(MathHelper.ToRadians(90));
            DrawFoliage(Foliage, 0, foliageWorld, prefViewMatrix, projectionMatrix, 0);
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;

            camera.View = prefViewMatrix;
            level.DrawMen(time);
            camera.View = viewMatrix;
        }


        #endregion
    }
}
