/*
 * Runs one gameplay session as a screen. LoadContent builds the level, bloom, HUD, pool area,
 * water renderer and pool-side building, registers them as game components and starts the ambient
 * sounds, and UnloadContent saves scores and removes them again. Each Update copies level state
 * into the HUD, tracks loss of focus, detects the end of play and handles the shared request to
 * leave gameplay, while HandleInput pauses and resumes the level. Draw takes its view and
 * projection from whichever water renderer exists and lets that renderer call back into
 * DrawObjects for its passes. It then overlays the pool area, spirals, bloom, HUD and titles. At
 * game end the score is merged into the current mode's 11-slot table and written to storage as
 * XML, at most once per session.
 */
#region Using Statements
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using Seltano.GameLogic;
using Seltano.GameBase.GameWorld;
using Seltano.GameBase.Cameras;
using Seltano.Graphics.Shaders;
using Seltano.Sounds;
using Seltano.GameWorld;
using Seltano.HelperClasses;
#endregion

namespace Seltano
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    class GameplayScreens : GameScreen
    {
        #region Fields

        /// <summary>
        /// Screen-local content manager, created on the first LoadContent. Only assets loaded
        /// through it (the game font) are released by UnloadContent; assets loaded through the
        /// game's shared Content stay cached.
        /// </summary>
        ContentManager content;
        SpriteFont gameFont;

        /// <summary>
        /// Sprite batch for the HUD, status message and titles, which are drawn at the end of Draw.
        /// </summary>
        AlignedSpriteBatch spriteBatch;
        SpriteFont generalFont,seltanoHeaderFont;
        /// <summary>
        /// Game instance fetched from the service container in LoadContent. It is passed to the
        /// water renderer and used to read the gamer tag and to submit the final score.
        /// </summary>
        SeltanoGame BGame;
        /// <summary>
        /// Camera shared through the game services. Draw overwrites its position, view and
        /// projection every frame from the water renderer.
        /// </summary>
        FixedCamera camera;
        Random random = new Random();

        public FixedCamera Camera
        {
            get { return camera; }
        }
        /// <summary>
        /// Building drawn by both DrawObjects overloads. Its location is also the emitter position
        /// for the two 3D cues started in LoadContent.
        /// </summary>
        public NewSeltano4 PoolSideBuilding;
        
        /// <summary>
        /// Pool variant chosen by the caller. It selects PoolWater4 or PoolWater, is passed to the
        /// pool area and building, and enables foliage drawing only for Seltano02. The
        /// parameterless constructor leaves it at the enum's default value.
        /// </summary>
        SeltanoPoolType chosenPoolType;

        /// <summary>
        /// Bloom post-process component. It is kept invisible so the game does not draw it
        /// automatically; Draw brackets the scene with BeginDraw and Draw itself.
        /// </summary>
        BloomComponent bloom;
        /// <summary>
        /// Index into BloomSettings.PresetSettings used only at load. Update and HandleInput later
        /// switch directly between preset 2 while playing and preset 4 while inactive.
        /// </summary>
        int bloomSettingsIndex;

        /// <summary>
        /// LoadContent creates exactly one of water and water4, based on the pool type. Every later
        /// use checks water first and falls back to water4.
        /// </summary>
        PoolWater water;
        PoolWater4 water4;
        // Model with rotating helix
        Model AngelSpiral;
        /// <summary>
        /// HUD component fed from the level on each active Update and drawn manually inside the
        /// sprite batch in Draw.
        /// </summary>
        HUD hud;

        Vector3 globalLightDirection = new Vector3(0.65f, -0.65f, -0.39f);
        public Vector3 GlobalLightDirection
        {
            get { return globalLightDirection; }
            set { globalLightDirection = value; }
        }
        bool allowShadowMapping;

        public bool AllowShadowMapping
        {
            get { return allowShadowMapping; }
            set { allowShadowMapping = value; }
        }
        
        /// <summary>
        /// Scratch array for absolute bone transforms, reallocated to the model's bone count on
        /// every DrawModel, DrawModel2 and DrawFoliage call.
        /// </summary>
        Matrix[] transform; 
        Model Foliage;

        Vector2 playerPosition = new Vector2(100, 100);
        Vector2 enemyPosition = new Vector2(100, 100);

        /// <summary>
        /// Refreshed each Draw from the water renderer and read by DrawObjects and the overlay
        /// passes. It is identity only before the first frame.
        /// </summary>
        Matrix viewMatrix = Matrix.Identity;
        Matrix projectionMatrix = Matrix.Identity;

        /// <summary>
        /// Pool area component. It is disabled for automatic updates, exposed as a service for
        /// other components, and drawn explicitly in Draw.
        /// </summary>
        PoolArea poolArea;
        /// <summary>
        /// Level component that supplies scores, totals, messages, spiral matrices and the
        /// end-of-play flag. It is null until LoadContent unless the two-argument constructor
        /// supplied it.
        /// </summary>
        GameLevels level;
        
        // This value controls the time delay before continuing the game after loosing focus.
        float continueAfterLostFocusDelay = 0.0f;
        Song gameMusic;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreens()
        {
            StartScreen();
           
        }
        /// <summary>
        /// Stores the level instance and pool type for LoadContent. The level is added as a
        /// component and has LoadContents called on it there, not here.
        /// </summary>
        public GameplayScreens(GameLevels levelToLoad, SeltanoPoolType PoolType)
        {
            level = levelToLoad;
            chosenPoolType = PoolType;
            StartScreen();
        }
        /// <summary>
        /// Shared by both constructors. The screen fades in over one second and out over half a
        /// second, which drives the TransitionPosition and TransitionAlpha used at the end of Draw.
        /// </summary>
        private void StartScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // Reused if the screen is loaded again, so reloading does not create a second content
            // manager.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            // Both service lookups use an 'as' cast, so a missing service yields null rather than
            // an exception; BGame and camera are dereferenced later without checks.
            BGame = ScreenManager.Game.Services.GetService(typeof(SeltanoGame)) as SeltanoGame;

            camera = ScreenManager.Game.Services.GetService(typeof(FixedCamera)) as FixedCamera;

            // The parameterless constructor names no level: the untimed one is played.
            if (level == null)
                level = new Level1(ScreenManager.Game);
            // Registering the level as a component lets the game update it each frame. UpdateOrder
            // 2 places it ahead of bloom at 3, because XNA updates components in ascending
            // UpdateOrder.
            ScreenManager.Game.Components.Add(level);
            level.UpdateOrder = 2;


            // Bloom starts hidden with preset 2; see the bloom field for why Visible stays false.
            bloom = new BloomComponent(ScreenManager.Game);
            ScreenManager.Game.Components.Add(bloom);
            bloom.UpdateOrder = 3;
            bloomSettingsIndex = 2;
            bloom.Settings = BloomSettings.PresetSettings[bloomSettingsIndex];
            bloom.Visible = false;

            // LoadContents runs before the HUD joins the components list, so its assets exist
            // before its first update.
            hud = new HUD(ScreenManager.Game);
            hud.LoadContents();
            ScreenManager.Game.Components.Add(hud);

            spriteBatch = new AlignedSpriteBatch(ScreenManager.Game.GraphicsDevice);
            // Only the game font goes through the screen's own content manager; the other two
            // fonts come from the shared game content.
            gameFont = content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "gamefont");
            generalFont = ScreenManager.Game.Content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + @"spriteFontGeneral");
            seltanoHeaderFont = ScreenManager.Game.Content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + @"SeltanoHeader");

            // The pool type is set before LoadContents runs, so it is available during loading.
            // Enabled false keeps the game from calling the area's Update.
            poolArea = new PoolArea(ScreenManager.Game);
            poolArea.Enabled = false;
            poolArea.poolType = chosenPoolType;
            poolArea.LoadContents();
            
            ScreenManager.Game.Components.Add(poolArea);

            // AddService rejects a second registration for the same type, so the area is
            // registered only when no PoolArea service exists yet. UnloadContent removes it again.
            if (!(ScreenManager.Game.Services.GetService(typeof(PoolArea)) is PoolArea))
                ScreenManager.Game.Services.AddService(typeof(PoolArea), poolArea);

            // Seltano04 gets the PoolWater4 renderer, and every other type gets PoolWater with
            // UsingPool1 set. Update, HandleInput and Draw branch on which of the two fields is
            // non-null.
            if (chosenPoolType == SeltanoPoolType.Seltano04)
            {
                water4 = new PoolWater4(ScreenManager.Game, BGame);
                ScreenManager.Game.Components.Add(water4);
            }
            else
            {
                water = new PoolWater(ScreenManager.Game, BGame);
                ScreenManager.Game.Components.Add(water);
                water.UsingPool1 = true;
            }
            // The building is built from the same pool type and registered as a component;
            // DrawObjects draws it through DrawBuilding.
            PoolSideBuilding = new NewSeltano4(ScreenManager.Game, chosenPoolType);
            ScreenManager.Game.Components.Add(PoolSideBuilding);
            

            // Foliage is loaded for every pool type but drawn only for Seltano02.
            Foliage = ScreenManager.Game.Content.Load<Model>(AssetsPaths.GAMEWORLD_DIRECTORY + "Foliage01");

            // The level's content loads after the pool area, water and building exist.
            level.LoadContents();

            AngelSpiral = ScreenManager.Game.Content.Load<Model>(AssetsPaths.GAMEWORLD_DIRECTORY + "Spiral");
            
            // Starts one sound by name and two 3D cues positioned at the building. Update keeps
            // the audio listener on the camera, so these cues are heard relative to the view.
            Sound.Play("diving-turtle");
            Sound.Play3DCue("background001", PoolSideBuilding.BuildingLocation);
            Sound.Play3DCue("water-stream-1", PoolSideBuilding.BuildingLocation);

            // Static flag shared with other screens; Update clears it when play is left through
            // GameOwnerShouldLeaveGamePlay.
            BackgroundScreen.GameOwnerIsAtGamePlay = true;
            // once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.Game.ResetElapsedTime();
        }

        /// <summary>
        /// Unload graphics content for the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Runs before level and hud are nulled below, because the score save reads
            // level.PlayerScore and writes the HUD banner. The gameSaved flag turns the merge into
            // a no-op if Update already saved when leaving.
            SaveAllData();

            // Each component is removed from the game's list before its reference is dropped, so
            // the game stops updating and drawing it. The null checks skip parts already released.
            if (water != null)
            {
                ScreenManager.Game.Components.Remove(water);
                water = null;
            }
            if (water4 != null)
            {
                ScreenManager.Game.Components.Remove(water4);
                water4 = null;
            }
            if(bloom!=null)
            {
                ScreenManager.Game.Components.Remove(bloom);
                bloom = null;
            }
            if (gameMusic != null)
            {
                MediaPlayer.Stop();
                gameMusic.Dispose();
            }
            // The service entry is removed only if one is registered, mirroring the guarded
            // AddService in LoadContent.
            if (poolArea != null)
            {
                if (ScreenManager.Game.Services.GetService(typeof(PoolArea)) is PoolArea)
                    ScreenManager.Game.Services.RemoveService(typeof(PoolArea));
                ScreenManager.Game.Components.Remove(poolArea);
                
                poolArea.UnLoad();
                poolArea = null;
            }
            if (PoolSideBuilding != null)
            {
                ScreenManager.Game.Components.Remove(PoolSideBuilding);
                PoolSideBuilding = null;
            }
            // The level and HUD are disabled and told to unload their own content after they leave
            // the components list.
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
            
            // Stops the three sound categories, then calls Sound.Update once more, since this
            // screen's Update no longer runs to do it.
            Sound.StopCategory("Music");
            Sound.StopCategory("Interface");
            Sound.StopCategory("Default");

            Sound.Update();

            content.Unload();
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Recorded on every Update, and HandleInput reads it together with the focus delay to
            // decide whether the level may resume.
            GameLevelNowHasFocus = !otherScreenHasFocus;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (GameLevelNowHasFocus)
            {
                // Counts down while focused. While focus is elsewhere it is held at 1.3, so play
                // resumes about 1.3 seconds after focus returns (roughly 78 frames at 60 fps),
                // because HandleInput re-enables the level only once this reaches zero or below.
                continueAfterLostFocusDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            else
            {
                continueAfterLostFocusDelay = 1.3f;
            }

            // IsActive is false while another screen, such as the pause menu, covers this one. The
            // water is then disabled and bloom uses preset 4 instead of 2.
            if (IsActive)
            {

                // Shifts the shared static input states: the old current state becomes the last
                // state and a fresh one is read, so tests comparing the two see one frame of
                // change. While inactive, the pair is not refreshed.
                SeltanoGame.lastKeyboardState = SeltanoGame.currentKeyboardState;
                SeltanoGame.lastGamePadState = SeltanoGame.currentGamePadState;

                SeltanoGame.currentKeyboardState = Keyboard.GetState();
                SeltanoGame.currentGamePadState = GamePad.GetState(PlayerIndex.One);

                // Copies the level's score, per-type totals, message pane text and current player
                // icon into the HUD on every active frame.
                hud.PlayerScore = level.PlayerScore;

                hud.TotalArch_Angels = level.TotalArch_Angels;
                hud.Total_Blind = level.Total_Blind;
                hud.Total_Demoniac = level.Total_Demoniac;
                hud.Total_Leprous = level.Total_Leprous;
                hud.Total_Minor = level.Total_Minor;
                hud.Total_Palsy = level.Total_Palsy;

                // The HUD's lower pane shows two lines: the patient summary, then the warning.
                hud.LowerPaneMessage = level.PatientsSummary + "\n" + level.WarningMessage;
                
                hud.CurrentPlayerIcon = level.CurrentManType;


                // Passes the awarded score as text, together with the hit location, so the HUD can
                // animate it at that location.
                if (level.AnimateScores)
                {
                    hud.SetAnimatedScores(level.AwardedScore.ToString(), level.CurrentHitLocation);
                }

                // The 3D audio listener follows the camera, whose position Draw sets from the
                // water renderer. XNA calls Update before Draw, so the listener uses the previous
                // frame's camera.
                Sound.Listener.Position = Camera.Position;
                Sound.Listener.Forward = Camera.DirectionVector;
                Sound.Update();

                bloom.Settings = BloomSettings.PresetSettings[2];
            }
            else if(water != null)
            {
                // Suspend any sound.
                water.Enabled = false;
                bloom.Settings = BloomSettings.PresetSettings[4];
            }
            else if (water4 != null)
            {
                // Suspend any sound.
                water4.Enabled = false;
                bloom.Settings = BloomSettings.PresetSettings[4];
            }

            // rotY grows by 4 radians per second, about 0.64 turns per second, and spins the
            // spirals in DrawSpirals. It advances even while inactive, because this runs
            // regardless of IsActive.
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            rotY += elapsedTime * 4;
            // Once the level reports the player done, the water renderer and the HUD receive the
            // game-over flag on every frame.
            if ((level != null) && (level.PlayerDone))
            {
                if (water != null)
                    water.IsGameOver = level.PlayerDone;
                else if (water4 != null)
                    water4.IsGameOver = level.PlayerDone;

                hud.IsGameOver = level.PlayerDone;

                // Trial mode skips the high score check.
                if (!Guide.IsTrialMode)
                {
                    GameData data = SeltanoGame.SaveData;
                    // Picks the current mode's score array: ModeIndex 0 to 4 selects HiScore to
                    // HiScore5, and [0] is that table's top entry. For example, with ModeIndex 2
                    // and a top score of 900, a PlayerScore of 950 sets the NEWHIGH banner. A
                    // ModeIndex outside 0 to 4 throws IndexOutOfRangeException, and a null array
                    // throws NullReferenceException.
                    if (level.PlayerScore > new[] { data.HiScore, data.HiScore2, data.HiScore3, data.HiScore4, data.HiScore5 }[BackgroundScreen.ModeIndex][0])
                    {
                        hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
                    }
                }
            }

            // Presence is reset to single player on every frame while a gamer is signed in,
            // including after game over.
            if (BackgroundScreen.SignedInGamer != null)
                BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.SinglePlayer;

            // Another screen sets this static request to leave, and it is consumed here once. The
            // level is marked done, scores are saved outside trial mode, and the loading screen
            // replaces everything with the background and main menu.
            if (BackgroundScreen.GameOwnerShouldLeaveGamePlay == true)
            {
                BackgroundScreen.GameOwnerShouldLeaveGamePlay = false;
                BackgroundScreen.GameOwnerIsAtGamePlay = false;

                // Marking the level done also makes later HandleInput calls take the
                // return-to-menu branch.
                level.PlayerDone = true;
                if (!Guide.IsTrialMode)
                {
                    SaveAllData();
                }
                LoadingScreen.Load(ScreenManager, false, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen() }); 
            }
        
        }

        /// <summary>
        /// Saves the finished session's score once. Presence is set to GameOver; then, for a
        /// signed-in player outside trial mode, the table for the current ModeIndex (0 to 4) is
        /// merged, written to storage and submitted through LocalGamers. gameSaved is set inside
        /// the SaveGameScores methods, so a ModeIndex outside 0 to 4 still writes storage but
        /// leaves gameSaved false.
        /// </summary>
        void SaveAllData()
        {
            if (BackgroundScreen.SignedInGamer != null)
                BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.GameOver;
            if (!gameSaved)
            {
                if (!Guide.IsTrialMode)
                {
                    if (BackgroundScreen.SignedInGamer != null)
                    {
                        if (BackgroundScreen.ModeIndex == 0)
                        {
                            SaveGameScores();
                        }
                        else if (BackgroundScreen.ModeIndex == 1)
                        {
                            SaveGameScores2();
                        }
                        else if (BackgroundScreen.ModeIndex == 2)
                        {
                            SaveGameScores3();
                        }
                        else if (BackgroundScreen.ModeIndex == 3)
                        {
                            SaveGameScores4();
                        }
                        else if (BackgroundScreen.ModeIndex == 4)
                        {
                            SaveGameScores5();
                        }
                        // With a connected device, the callback is called directly with a null
                        // result and writes at once. Otherwise the storage selector opens, and the
                        // same callback runs when the selection finishes.
                        if ((SeltanoGame.StorageDevice != null) && (SeltanoGame.StorageDevice.IsConnected))
                            SaveHighScoresCallback(null);
                        else
                            Guide.BeginShowStorageDeviceSelector(SaveHighScoresCallback, null);
                        BGame.LocalGamers.SetPlayerScore(level.PlayerScore);
                    }
                }
            }
        }

        /// <summary>
        /// Set by the first SaveGameScores call, so UnloadContent and the leave request in Update
        /// cannot merge the same session twice.
        /// </summary>
        bool gameSaved = false;

        /// <summary>
        /// Merges the session into mode 0's table (Name, HiScore, Date, Remarks, Level), after
        /// pushing the save screen and setting gameSaved. If any of the three main arrays is
        /// missing, new tables are created first. An empty table, marked by "--" in slot 0, takes
        /// the score directly; otherwise the score is written into slot 10 and the 11 slots are
        /// re-ranked.
        /// </summary>
        void SaveGameScores()
        {
            ScreenManager.AddScreen(new SaveGameScreen());

            gameSaved = true;

            GameData tempData = SeltanoGame.SaveData;
            // A partly missing table triggers CreateNewHighScores, and tempData is then re-read to
            // pick up the new tables.
            if ((tempData.Name == null) || (tempData.HiScore == null) || (tempData.Date == null))
            {
                SeltanoGame.CreateNewHighScores();
                tempData = SeltanoGame.SaveData;
            }
            // "--" in the top name slot marks a table with no real entries. The first score goes
            // straight into slot 0 without ranking, and the banner shows NEWHIGH only for a score
            // above zero.
            if (tempData.Name[0] == "--")
            {
                tempData.Name[0] = BGame.LocalGamers.GamerTag;
                tempData.HiScore[0] = level.PlayerScore;
                tempData.Date[0] = DateTime.Now.ToString();
                tempData.Remarks[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                tempData.Level[0] = BackgroundScreen.ModeIndex;
                if (level.PlayerScore > 0)
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
            }
            else
            {
                // Comparing against slot 0 before the merge decides the banner: beating the
                // current top sets NEWHIGH and, for a signed-in gamer, the NewHighScore presence.
                if (level.PlayerScore > tempData.HiScore[0])
                {
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
                    if (BackgroundScreen.SignedInGamer != null)
                        BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.NewHighScore;
                }

                // Slot 10 is the overflow slot. The new entry overwrites it, and after ranking it
                // holds the lowest of the 11 scores, so the next save replaces that one. This
                // requires arrays of at least 11 entries.
                tempData.Name[10] = BGame.LocalGamers.GamerTag;
                tempData.HiScore[10] = level.PlayerScore;
                tempData.Date[10] = DateTime.Now.ToString();
                tempData.Remarks[10] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                tempData.Level[10] = BackgroundScreen.ModeIndex;
                // dummyData is only scratch space for the exchanges below. Its "--" and zero fill
                // is overwritten before any of its values is read.
                GameData dummyData = new GameData();
                dummyData.Name = new string[11];
                dummyData.HiScore = new int[11];
                dummyData.Date = new string[11];
                dummyData.Remarks = new string[11];
                dummyData.Level = new int[11];
                for (int i = 0; i < dummyData.Name.Length; i++)
                {
                    dummyData.Name[i] = "--";
                    dummyData.HiScore[i] = 0;
                    dummyData.Date[i] = "--";
                    dummyData.Remarks[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                    dummyData.Level[i] = 0;
                }

                // Exchange sort into descending order: for each slot i, every later slot j is
                // compared, and a higher score at j is swapped into i. Example: slots 0 to 9 hold
                // 500, 300, 200 and then zeros, and slot 10 gets 400. At i=1 the 400 and 300 swap,
                // at i=2 the 300 and 200 swap, and at i=3 the 200 and a 0 swap. The result is 500,
                // 400, 300, 200, with 0 left in slot 10.
                for (int i = 0; i < tempData.Name.Length - 1; i++)
                {
                    for (int j = i; j < tempData.Name.Length; j++)
                    {
                        // Equal or higher score at i: both slots keep their entries, but their
                        // Remarks are rewritten to the current mode label. Because j starts at i,
                        // each pass also compares a slot with itself.
                        if (tempData.HiScore[i] >= tempData.HiScore[j])
                        {
                            dummyData.HiScore[i] = tempData.HiScore[i];
                            dummyData.Name[i] = tempData.Name[i];
                            dummyData.Date[i] = tempData.Date[i];
                            dummyData.Remarks[i] = tempData.Remarks[i];
                            dummyData.HiScore[j] = tempData.HiScore[j];
                            dummyData.Name[j] = tempData.Name[j];
                            dummyData.Date[j] = tempData.Date[j];
                            dummyData.Remarks[j] = tempData.Remarks[j];

                            tempData.HiScore[i] = dummyData.HiScore[i];
                            tempData.Name[i] = dummyData.Name[i];
                            tempData.Date[i] = dummyData.Date[i];
                            tempData.Remarks[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore[j] = dummyData.HiScore[j];
                            tempData.Name[j] = dummyData.Name[j];
                            tempData.Date[j] = dummyData.Date[j];
                            tempData.Remarks[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }
                        else if (tempData.HiScore[i] < tempData.HiScore[j])
                        {
                            dummyData.HiScore[i] = tempData.HiScore[j];
                            dummyData.Name[i] = tempData.Name[j];
                            dummyData.Date[i] = tempData.Date[j];
                            dummyData.Remarks[i] = tempData.Remarks[j];
                            dummyData.HiScore[j] = tempData.HiScore[i];
                            dummyData.Name[j] = tempData.Name[i];
                            dummyData.Date[j] = tempData.Date[i];
                            dummyData.Remarks[j] = tempData.Remarks[i];

                            tempData.HiScore[i] = dummyData.HiScore[i];
                            tempData.Name[i] = dummyData.Name[i];
                            tempData.Date[i] = dummyData.Date[i];
                            tempData.Remarks[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore[j] = dummyData.HiScore[j];
                            tempData.Name[j] = dummyData.Name[j];
                            tempData.Date[j] = dummyData.Date[j];
                            tempData.Remarks[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }

                    }
                }

                tempData.Remarks[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
            }
            // Writes the merged table back to SaveData. Nothing reaches storage until SaveAllData
            // invokes the storage callback.
            SeltanoGame.SaveData = tempData;
        }
        /// <summary>
        /// Same merge as SaveGameScores, applied to mode 1's Name2, HiScore2, Date2 and Remarks2
        /// arrays. Slot 0 or slot 10 of the Level array records the mode index.
        /// </summary>
        void SaveGameScores2()
        {
            ScreenManager.AddScreen(new SaveGameScreen());

            gameSaved = true;

            GameData tempData = SeltanoGame.SaveData;
            if ((tempData.Name2 == null) || (tempData.HiScore2 == null) || (tempData.Date2 == null))
            {
                SeltanoGame.CreateNewHighScores();
                tempData = SeltanoGame.SaveData;
            }
            // "--" in slot 0 marks an empty mode 1 table, so the score is placed directly at the
            // top.
            if (tempData.Name2[0] == "--")
            {
                tempData.Name2[0] = BGame.LocalGamers.GamerTag;
                tempData.HiScore2[0] = level.PlayerScore;
                tempData.Date2[0] = DateTime.Now.ToString();
                tempData.Remarks2[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                tempData.Level[0] = BackgroundScreen.ModeIndex;
                if (level.PlayerScore > 0)
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
            }
            else
            {
                if (level.PlayerScore > tempData.HiScore2[0])
                {
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
                    if (BackgroundScreen.SignedInGamer != null)
                        BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.NewHighScore;
                }

                // Slot 10 of the mode 1 arrays receives the new entry before the same descending
                // exchange sort as SaveGameScores.
                tempData.Name2[10] = BGame.LocalGamers.GamerTag;
                tempData.HiScore2[10] = level.PlayerScore;
                tempData.Date2[10] = DateTime.Now.ToString();
                tempData.Remarks2[10] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                tempData.Level[10] = BackgroundScreen.ModeIndex;
                GameData dummyData = new GameData();
                dummyData.Name2 = new string[11];
                dummyData.HiScore2 = new int[11];
                dummyData.Date2 = new string[11];
                dummyData.Remarks2 = new string[11];
                dummyData.Level = new int[11];
                for (int i = 0; i < dummyData.Name2.Length; i++)
                {
                    dummyData.Name2[i] = "--";
                    dummyData.HiScore2[i] = 0;
                    dummyData.Date2[i] = "--";
                    dummyData.Remarks2[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                    dummyData.Level[i] = 0;
                }

                // Same exchange sort: higher scores move toward slot 0, and the lowest ends in
                // slot 10.
                for (int i = 0; i < tempData.Name2.Length - 1; i++)
                {
                    for (int j = i; j < tempData.Name2.Length; j++)
                    {
                        if (tempData.HiScore2[i] >= tempData.HiScore2[j])
                        {
                            dummyData.HiScore2[i] = tempData.HiScore2[i];
                            dummyData.Name2[i] = tempData.Name2[i];
                            dummyData.Date2[i] = tempData.Date2[i];
                            dummyData.Remarks2[i] = tempData.Remarks2[i];
                            dummyData.HiScore2[j] = tempData.HiScore2[j];
                            dummyData.Name2[j] = tempData.Name2[j];
                            dummyData.Date2[j] = tempData.Date2[j];
                            dummyData.Remarks2[j] = tempData.Remarks2[j];

                            tempData.HiScore2[i] = dummyData.HiScore2[i];
                            tempData.Name2[i] = dummyData.Name2[i];
                            tempData.Date2[i] = dummyData.Date2[i];
                            tempData.Remarks2[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore2[j] = dummyData.HiScore2[j];
                            tempData.Name2[j] = dummyData.Name2[j];
                            tempData.Date2[j] = dummyData.Date2[j];
                            tempData.Remarks2[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }
                        else if (tempData.HiScore2[i] < tempData.HiScore2[j])
                        {
                            dummyData.HiScore2[i] = tempData.HiScore2[j];
                            dummyData.Name2[i] = tempData.Name2[j];
                            dummyData.Date2[i] = tempData.Date2[j];
                            dummyData.Remarks2[i] = tempData.Remarks2[j];
                            dummyData.HiScore2[j] = tempData.HiScore2[i];
                            dummyData.Name2[j] = tempData.Name2[i];
                            dummyData.Date2[j] = tempData.Date2[i];
                            dummyData.Remarks2[j] = tempData.Remarks2[i];

                            tempData.HiScore2[i] = dummyData.HiScore2[i];
                            tempData.Name2[i] = dummyData.Name2[i];
                            tempData.Date2[i] = dummyData.Date2[i];
                            tempData.Remarks2[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore2[j] = dummyData.HiScore2[j];
                            tempData.Name2[j] = dummyData.Name2[j];
                            tempData.Date2[j] = dummyData.Date2[j];
                            tempData.Remarks2[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }

                    }
                }
                tempData.Remarks2[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
            }
            // Stored back to SaveData for SaveHighScoresCallback to serialize.
            SeltanoGame.SaveData = tempData;
        }
        /// <summary>
        /// Mode 2 variant of the merge, using the arrays suffixed 3; it follows SaveGameScores step
        /// for step.
        /// </summary>
        void SaveGameScores3()
        {
            ScreenManager.AddScreen(new SaveGameScreen());

            gameSaved = true;
            GameData tempData = SeltanoGame.SaveData;
            if ((tempData.Name3 == null) || (tempData.HiScore3 == null) || (tempData.Date3 == null))
            {
                SeltanoGame.CreateNewHighScores();
                tempData = SeltanoGame.SaveData;
            }
            // "--" in slot 0 again marks an empty mode 2 table.
            if (tempData.Name3[0] == "--")
            {
                tempData.Name3[0] = BGame.LocalGamers.GamerTag;
                tempData.HiScore3[0] = level.PlayerScore;
                tempData.Date3[0] = DateTime.Now.ToString();
                tempData.Remarks3[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                tempData.Level[0] = BackgroundScreen.ModeIndex;
                if (level.PlayerScore > 0)
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
            }
            else
            {
                if (level.PlayerScore > tempData.HiScore3[0])
                {
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
                    if (BackgroundScreen.SignedInGamer != null)
                        BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.NewHighScore;
                }

                tempData.Name3[10] = BGame.LocalGamers.GamerTag;
                tempData.HiScore3[10] = level.PlayerScore;
                tempData.Date3[10] = DateTime.Now.ToString();
                tempData.Remarks3[10] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                tempData.Level[10] = BackgroundScreen.ModeIndex;
                GameData dummyData = new GameData();
                dummyData.Name3 = new string[11];
                dummyData.HiScore3 = new int[11];
                dummyData.Date3 = new string[11];
                dummyData.Remarks3 = new string[11];
                dummyData.Level = new int[11];
                for (int i = 0; i < dummyData.Name3.Length; i++)
                {
                    dummyData.Name3[i] = "--";
                    dummyData.HiScore3[i] = 0;
                    dummyData.Date3[i] = "--";
                    dummyData.Remarks3[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                    dummyData.Level[i] = 0;
                }

                // Descending exchange sort over the 11 mode 2 slots, with the new score entering
                // from slot 10.
                for (int i = 0; i < tempData.Name3.Length - 1; i++)
                {
                    for (int j = i; j < tempData.Name3.Length; j++)
                    {
                        if (tempData.HiScore3[i] >= tempData.HiScore3[j])
                        {
                            dummyData.HiScore3[i] = tempData.HiScore3[i];
                            dummyData.Name3[i] = tempData.Name3[i];
                            dummyData.Date3[i] = tempData.Date3[i];
                            dummyData.Remarks3[i] = tempData.Remarks3[i];
                            dummyData.HiScore3[j] = tempData.HiScore3[j];
                            dummyData.Name3[j] = tempData.Name3[j];
                            dummyData.Date3[j] = tempData.Date3[j];
                            dummyData.Remarks3[j] = tempData.Remarks3[j];

                            tempData.HiScore3[i] = dummyData.HiScore3[i];
                            tempData.Name3[i] = dummyData.Name3[i];
                            tempData.Date3[i] = dummyData.Date3[i];
                            tempData.Remarks3[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore3[j] = dummyData.HiScore3[j];
                            tempData.Name3[j] = dummyData.Name3[j];
                            tempData.Date3[j] = dummyData.Date3[j];
                            tempData.Remarks3[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }
                        else if (tempData.HiScore3[i] < tempData.HiScore3[j])
                        {
                            dummyData.HiScore3[i] = tempData.HiScore3[j];
                            dummyData.Name3[i] = tempData.Name3[j];
                            dummyData.Date3[i] = tempData.Date3[j];
                            dummyData.Remarks3[i] = tempData.Remarks3[j];
                            dummyData.HiScore3[j] = tempData.HiScore3[i];
                            dummyData.Name3[j] = tempData.Name3[i];
                            dummyData.Date3[j] = tempData.Date3[i];
                            dummyData.Remarks3[j] = tempData.Remarks3[i];

                            tempData.HiScore3[i] = dummyData.HiScore3[i];
                            tempData.Name3[i] = dummyData.Name3[i];
                            tempData.Date3[i] = dummyData.Date3[i];
                            tempData.Remarks3[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore3[j] = dummyData.HiScore3[j];
                            tempData.Name3[j] = dummyData.Name3[j];
                            tempData.Date3[j] = dummyData.Date3[j];
                            tempData.Remarks3[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }

                    }
                }
                tempData.Remarks3[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
            }
            SeltanoGame.SaveData = tempData;
        }
        /// <summary>
        /// Mode 3 variant using the arrays suffixed 4, with the same empty-table check, slot-10
        /// insert and descending exchange sort.
        /// </summary>
        void SaveGameScores4()
        {
            ScreenManager.AddScreen(new SaveGameScreen());

            gameSaved = true;
            GameData tempData = SeltanoGame.SaveData;
            if ((tempData.Name4 == null) || (tempData.HiScore4 == null) || (tempData.Date4 == null))
            {
                SeltanoGame.CreateNewHighScores();
                tempData = SeltanoGame.SaveData;
            }
            if (tempData.Name4[0] == "--")
            {
                tempData.Name4[0] = BGame.LocalGamers.GamerTag;
                tempData.HiScore4[0] = level.PlayerScore;
                tempData.Date4[0] = DateTime.Now.ToString();
                tempData.Remarks4[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                tempData.Level[0] = BackgroundScreen.ModeIndex;
                if (level.PlayerScore > 0)
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
            }
            else
            {
                if (level.PlayerScore > tempData.HiScore4[0])
                {
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
                    if (BackgroundScreen.SignedInGamer != null)
                        BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.NewHighScore;
                }

                // The new entry enters through slot 10, displacing the lowest score that the
                // previous sort left there.
                tempData.Name4[10] = BGame.LocalGamers.GamerTag;
                tempData.HiScore4[10] = level.PlayerScore;
                tempData.Date4[10] = DateTime.Now.ToString();
                tempData.Remarks4[10] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                tempData.Level[10] = BackgroundScreen.ModeIndex;
                GameData dummyData = new GameData();
                dummyData.Name4 = new string[11];
                dummyData.HiScore4 = new int[11];
                dummyData.Date4 = new string[11];
                dummyData.Remarks4 = new string[11];
                dummyData.Level = new int[11];
                for (int i = 0; i < dummyData.Name4.Length; i++)
                {
                    dummyData.Name4[i] = "--";
                    dummyData.HiScore4[i] = 0;
                    dummyData.Date4[i] = "--";
                    dummyData.Remarks4[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                    dummyData.Level[i] = 0;
                }

                // Same exchange sort as the other modes, leaving the mode 3 scores in descending
                // order.
                for (int i = 0; i < tempData.Name4.Length - 1; i++)
                {
                    for (int j = i; j < tempData.Name4.Length; j++)
                    {
                        if (tempData.HiScore4[i] >= tempData.HiScore4[j])
                        {
                            dummyData.HiScore4[i] = tempData.HiScore4[i];
                            dummyData.Name4[i] = tempData.Name4[i];
                            dummyData.Date4[i] = tempData.Date4[i];
                            dummyData.Remarks4[i] = tempData.Remarks4[i];
                            dummyData.HiScore4[j] = tempData.HiScore4[j];
                            dummyData.Name4[j] = tempData.Name4[j];
                            dummyData.Date4[j] = tempData.Date4[j];
                            dummyData.Remarks4[j] = tempData.Remarks4[j];

                            tempData.HiScore4[i] = dummyData.HiScore4[i];
                            tempData.Name4[i] = dummyData.Name4[i];
                            tempData.Date4[i] = dummyData.Date4[i];
                            tempData.Remarks4[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore4[j] = dummyData.HiScore4[j];
                            tempData.Name4[j] = dummyData.Name4[j];
                            tempData.Date4[j] = dummyData.Date4[j];
                            tempData.Remarks4[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }
                        else if (tempData.HiScore4[i] < tempData.HiScore4[j])
                        {
                            dummyData.HiScore4[i] = tempData.HiScore4[j];
                            dummyData.Name4[i] = tempData.Name4[j];
                            dummyData.Date4[i] = tempData.Date4[j];
                            dummyData.Remarks4[i] = tempData.Remarks4[j];
                            dummyData.HiScore4[j] = tempData.HiScore4[i];
                            dummyData.Name4[j] = tempData.Name4[i];
                            dummyData.Date4[j] = tempData.Date4[i];
                            dummyData.Remarks4[j] = tempData.Remarks4[i];

                            tempData.HiScore4[i] = dummyData.HiScore4[i];
                            tempData.Name4[i] = dummyData.Name4[i];
                            tempData.Date4[i] = dummyData.Date4[i];
                            tempData.Remarks4[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore4[j] = dummyData.HiScore4[j];
                            tempData.Name4[j] = dummyData.Name4[j];
                            tempData.Date4[j] = dummyData.Date4[j];
                            tempData.Remarks4[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }

                    }
                }
                tempData.Remarks4[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
            }
            SeltanoGame.SaveData = tempData;
        }

        /// <summary>
        /// Mode 4 variant using the arrays suffixed 5; SaveAllData routes ModeIndex 4 here.
        /// </summary>
        void SaveGameScores5()
        {
            ScreenManager.AddScreen(new SaveGameScreen());

            gameSaved = true;
            GameData tempData = SeltanoGame.SaveData;
            if ((tempData.Name5 == null) || (tempData.HiScore5 == null) || (tempData.Date5 == null))
            {
                SeltanoGame.CreateNewHighScores();
                tempData = SeltanoGame.SaveData;
            }
            if (tempData.Name5[0] == "--")
            {
                tempData.Name5[0] = BGame.LocalGamers.GamerTag;
                tempData.HiScore5[0] = level.PlayerScore;
                tempData.Date5[0] = DateTime.Now.ToString();
                tempData.Remarks5[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString(); ;
                tempData.Level[0] = BackgroundScreen.ModeIndex;
                if (level.PlayerScore > 0)
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
            }
            else
            {
                if (level.PlayerScore > tempData.HiScore5[0])
                {
                    hud.GameOverBanner.GameOverState = (int)GameOverStates.NEWHIGH;
                    if (BackgroundScreen.SignedInGamer != null)
                        BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.NewHighScore;
                }

                // The new score takes slot 10 before ranking, as in the other four variants.
                tempData.Name5[10] = BGame.LocalGamers.GamerTag;
                tempData.HiScore5[10] = level.PlayerScore;
                tempData.Date5[10] = DateTime.Now.ToString();
                tempData.Remarks5[10] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString(); ;
                tempData.Level[10] = BackgroundScreen.ModeIndex;
                GameData dummyData = new GameData();
                dummyData.Name5 = new string[11];
                dummyData.HiScore5 = new int[11];
                dummyData.Date5 = new string[11];
                dummyData.Remarks5 = new string[11];
                dummyData.Level = new int[11];
                for (int i = 0; i < dummyData.Name5.Length; i++)
                {
                    dummyData.Name5[i] = "--";
                    dummyData.HiScore5[i] = 0;
                    dummyData.Date5[i] = "--";
                    dummyData.Remarks5[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                    dummyData.Level[i] = 0;
                }

                // Same exchange sort, leaving the mode 4 table in descending order with its lowest
                // score in slot 10.
                for (int i = 0; i < tempData.Name5.Length - 1; i++)
                {
                    for (int j = i; j < tempData.Name5.Length; j++)
                    {
                        if (tempData.HiScore5[i] >= tempData.HiScore5[j])
                        {
                            dummyData.HiScore5[i] = tempData.HiScore5[i];
                            dummyData.Name5[i] = tempData.Name5[i];
                            dummyData.Date5[i] = tempData.Date5[i];
                            dummyData.Remarks5[i] = tempData.Remarks5[i];
                            dummyData.HiScore5[j] = tempData.HiScore5[j];
                            dummyData.Name5[j] = tempData.Name5[j];
                            dummyData.Date5[j] = tempData.Date5[j];
                            dummyData.Remarks5[j] = tempData.Remarks5[j];

                            tempData.HiScore5[i] = dummyData.HiScore5[i];
                            tempData.Name5[i] = dummyData.Name5[i];
                            tempData.Date5[i] = dummyData.Date5[i];
                            tempData.Remarks5[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore5[j] = dummyData.HiScore5[j];
                            tempData.Name5[j] = dummyData.Name5[j];
                            tempData.Date5[j] = dummyData.Date5[j];
                            tempData.Remarks5[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }
                        else if (tempData.HiScore5[i] < tempData.HiScore5[j])
                        {
                            dummyData.HiScore5[i] = tempData.HiScore5[j];
                            dummyData.Name5[i] = tempData.Name5[j];
                            dummyData.Date5[i] = tempData.Date5[j];
                            dummyData.Remarks5[i] = tempData.Remarks5[j];
                            dummyData.HiScore5[j] = tempData.HiScore5[i];
                            dummyData.Name5[j] = tempData.Name5[i];
                            dummyData.Date5[j] = tempData.Date5[i];
                            dummyData.Remarks5[j] = tempData.Remarks5[i];

                            tempData.HiScore5[i] = dummyData.HiScore5[i];
                            tempData.Name5[i] = dummyData.Name5[i];
                            tempData.Date5[i] = dummyData.Date5[i];
                            tempData.Remarks5[i] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                            tempData.HiScore5[j] = dummyData.HiScore5[j];
                            tempData.Name5[j] = dummyData.Name5[j];
                            tempData.Date5[j] = dummyData.Date5[j];
                            tempData.Remarks5[j] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
                        }

                    }
                }
                tempData.Remarks5[0] = "Level " + (BackgroundScreen.ModeIndex + 1).ToString();
            }
            SeltanoGame.SaveData = tempData;
        }
        /// <summary>
        /// Completion handler for the storage selector, also called directly with null when a
        /// device is already connected. A completed result stores the chosen device; then, if a
        /// connected device exists, the whole SaveData object is serialized into the container's
        /// XML file. A cancelled selection or a disconnected device writes nothing.
        /// </summary>
        static void SaveHighScoresCallback(IAsyncResult result)
        {
            if (result != null)
            {
                if (result.IsCompleted == true)
                {
                    SeltanoGame.StorageDevice = Guide.EndShowStorageDeviceSelector(result);
                }
            }
            if ((SeltanoGame.StorageDevice != null) && (SeltanoGame.StorageDevice.IsConnected))
            {
                // The using blocks dispose the container and the file stream even if serialization
                // throws.
                using (StorageContainer container = SeltanoGame.StorageDevice.OpenContainer("Synevel's Pool Of Seltano"))
                {
                    string filePath = Path.Combine(container.Path, "HighScores9d.xml");
                    // File.Create truncates an existing file, so each save replaces the whole
                    // document.
                    using (FileStream stream = File.Create(filePath))
                    {
                        // XmlSerializer writes the public fields and properties of GameData, so
                        // all five mode tables are saved together.
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(GameData));
                        serializer.Serialize(stream, SeltanoGame.SaveData);
                    }
                }
            }
        }

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // The branches are tried in order, so pressing pause after game over returns to the
            // menu rather than pausing.
            if (input == null)
                throw new ArgumentNullException("input");

            // Once the player is done, the pause button returns to the main menu through the
            // loading screen instead of opening the pause menu.
            if ((input.PauseGame) && (level.PlayerDone == true))
            {
                Sound.Play("ButtonClick1");
                LoadingScreen.Load(ScreenManager, false, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen() }); 
                if (BackgroundScreen.SignedInGamer != null)
                    BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.AtMenus;
            }
            else if ((input.PauseGame) && (!gamePaused))
            {
                // Pausing disables the level component, resets elapsed time and pushes the pause
                // menu. gamePaused stays true until the first HandleInput call after the menu
                // closes.
                gamePaused = true;
                level.Enabled = false;
                ScreenManager.Game.ResetElapsedTime();
                Sound.Play("ButtonClick1");
                if (BackgroundScreen.SignedInGamer != null)
                    BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.Paused;

                ScreenManager.AddScreen(new PauseMenuScreen());
            }
            else if (!input.CurrentGamePadStates[BackgroundScreen.PreferredControllerIndex].IsConnected && (!gamePaused))
            {
                // A disconnected preferred controller pauses the same way as the pause button, but
                // without the click sound.
                gamePaused = true;
                level.Enabled = false;
                ScreenManager.Game.ResetElapsedTime();

                if (BackgroundScreen.SignedInGamer != null)
                    BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.Paused;

                ScreenManager.AddScreen(new PauseMenuScreen());
            }
            else if (gamePaused)
            {
                // First input after the pause menu closes: the water and bloom preset 2 come back,
                // but the level stays disabled. The last branch re-enables it once the focus delay
                // from Update has run out.
                gamePaused = false;
                if (water != null)
                {
                    water.Enabled = true;
                }
                else if (water4 != null)
                {
                    water4.Enabled = true;
                }
                bloom.Settings = BloomSettings.PresetSettings[2];
                Sound.Play("ButtonClick1");
                if (BackgroundScreen.SignedInGamer != null)
                    BackgroundScreen.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.SinglePlayer;
                // Elapsed time is reset only while play continues, so the resumed level does not
                // treat the paused span as one long frame.
                if (!level.PlayerDone)
                    ScreenManager.Game.ResetElapsedTime();
            }
            else if (GameLevelNowHasFocus && (continueAfterLostFocusDelay <= 0) && !level.PlayerDone)
            {
                // Runs on every frame of normal play and keeps the water and level enabled once
                // focus has been back for the delay set in Update.
                if (water != null)
                {
                    water.Enabled = true;
                }
                else if (water4 != null)
                {
                    water4.Enabled = true;
                }
                level.Enabled = true;
            }
        }

        #region FunctionHandlers

        #region DrawModel Function
        /// <summary>
        /// Draws a model whose effects expose the named parameters wvp, worldI, worldIT, viewInv,
        /// world, Culling and light1Color. Each mesh's world is its absolute bone transform times
        /// world. A non-zero tech sets Culling to 1, and zero sets it to 0.
        /// </summary>
        private void DrawModel(Model model, int tech, Matrix world, Matrix view, Matrix proj, float rot)
        {
            transform = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transform); 
            Matrix meshWorld = Matrix.Identity;

            foreach (ModelMesh m in model.Meshes)
            {
                meshWorld = transform[m.ParentBone.Index] * world;
                foreach (Effect currentEffect in m.Effects)
                {
                    currentEffect.Parameters["wvp"].SetValue(meshWorld * view * proj);
                    // worldI is the inverse of the mesh world and worldIT is its inverse
                    // transpose, the standard matrix for transforming normals under non-uniform
                    // scale.
                    currentEffect.Parameters["worldI"].SetValue(Matrix.Invert(meshWorld));
                    currentEffect.Parameters["worldIT"].SetValue(Matrix.Transpose(Matrix.Invert(meshWorld)));
                    currentEffect.Parameters["viewInv"].SetValue(Matrix.Invert(view));
                    currentEffect.Parameters["world"].SetValue(meshWorld);
                    
                    if (tech != 0)
                    {
                        currentEffect.Parameters["Culling"].SetValue(1);
                    }
                    else
                    {
                        currentEffect.Parameters["Culling"].SetValue(0);
                    }
                    currentEffect.Parameters["light1Color"].SetValue(new Vector4(2f, 2f, 2f, 1));
                    m.Draw();
                }
            }
        }
        #endregion

        #region DrawModel2 Function 
        /// <summary>
        /// Draws a model using BasicEffect with default lighting, yawed by rot degrees about Y
        /// before the world transform. The cast in the foreach throws if a mesh uses another effect
        /// type.
        /// </summary>
        private void DrawModel2(Model model, int tech, Matrix world, Matrix view, Matrix proj, float rot)
        {
            transform = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transform); 
            Matrix meshWorld = Matrix.Identity;
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;
            Matrix spiral = Matrix.Identity;
            foreach (ModelMesh m in model.Meshes)
            {
                // The yaw is applied in model space and then the world transform; this product is
                // the same for every mesh, and only the bone transform differs.
                spiral = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(rot), MathHelper.ToRadians(0), MathHelper.ToRadians(0)) * world;
                meshWorld = transform[m.ParentBone.Index] * spiral;
                foreach (BasicEffect currentEffect in m.Effects)
                {
                    currentEffect.EnableDefaultLighting();

                    currentEffect.View = view;
                    currentEffect.Projection = proj;
                    currentEffect.World = meshWorld;
                    m.Draw();
                }
            }

        }
 
        #endregion

        #region DrawFoliage Function
        /// <summary>
        /// Same transform path as DrawModel2: bone transform, then a yaw of rot degrees, then
        /// world. DrawObjects passes rot 0 and a world of 0.01 scale with a 90 degree turn about Y.
        /// </summary>
        private void DrawFoliage(Model model, int tech, Matrix world, Matrix view, Matrix proj, float rot)
        {
            transform = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transform);
            Matrix meshWorld = Matrix.Identity;
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;
            Matrix foliage = Matrix.Identity;
            foreach (ModelMesh m in model.Meshes)
            {
                foliage = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(rot), MathHelper.ToRadians(0), MathHelper.ToRadians(0)) * world;
                meshWorld = transform[m.ParentBone.Index] * foliage;
                foreach (BasicEffect currentEffect in m.Effects)
                {
                    currentEffect.EnableDefaultLighting();

                    currentEffect.View = view;
                    currentEffect.Projection = proj;
                    currentEffect.World = meshWorld;
                    m.Draw();
                }
            }
        }
        #endregion

        #region DrawSpirals Function
        /// <summary>
        /// Draws one spiral at a level-supplied world matrix. The non-uniform scale comes first,
        /// stretching Y four times as far as X and Z (0.016 against 0.004). Then comes the shared
        /// rotY spin about the model's own Y axis, then World, so every spiral turns in place at
        /// the same rate.
        /// </summary>
        private void DrawSpirals(Matrix view, Matrix proj, Matrix World)
        {
            Matrix spiralWorld;
            spiralWorld = Matrix.CreateScale(0.004f, 0.016f, 0.004f) * 
                Matrix.CreateRotationY(rotY) * 
                World;
            Matrix[] transforms = new Matrix[AngelSpiral.Bones.Count];
            AngelSpiral.CopyAbsoluteBoneTransformsTo(transforms);

            Matrix worldMatrix = Matrix.Identity;

            foreach (ModelMesh mesh in AngelSpiral.Meshes)
            {
                worldMatrix = transforms[mesh.ParentBone.Index] * spiralWorld;

                // Only world, view and projection are set; lighting stays at whatever the model's
                // effects already hold.
                foreach (BasicEffect currentEffect in mesh.Effects)
                {
                    currentEffect.World = worldMatrix;
                    currentEffect.Projection = proj;
                    currentEffect.View = view;
                }
                mesh.Draw();
            }
        }
        #endregion

        #region DrawObjects Function

        /// <summary>
        /// Scene callback used by the water renderer with the current viewMatrix: the building,
        /// foliage for Seltano02, then the level's men. BlendState is set to opaque again before
        /// DrawMen regardless of pool type.
        /// </summary>
        void DrawObjects(GameTime time)
        {
            PoolSideBuilding.DrawBuilding(viewMatrix, projectionMatrix, 1.0f);


            // Green Tropical Foliage


            Matrix foliageWorld = Matrix.Identity;
            // Scale 0.01 and then a 90 degree turn about Y, with no translation, so the foliage is
            // placed at the world origin.
            foliageWorld = Matrix.CreateScale(0.01f)
                * Matrix.CreateRotationY(MathHelper.ToRadians(90));
            if (chosenPoolType == SeltanoPoolType.Seltano02)
            {
                DrawFoliage(Foliage, 0, foliageWorld, viewMatrix, projectionMatrix, 0);
            }
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;

            level.DrawMen(time);
        }
        /// <summary>
        /// Draws the same scene with the alternate view that the water renderer returns from
        /// GetMatrices2. camera.View is switched to that view only around DrawMen and then restored
        /// to viewMatrix, so later code in the frame sees the main view again.
        /// </summary>
        void DrawObjects(GameTime time, Matrix prefViewMatrix)
        {
            PoolSideBuilding.DrawBuilding(prefViewMatrix, projectionMatrix, 1.0f);

            // Green Tropical Foliage


            Matrix foliageWorld = Matrix.Identity;
            foliageWorld = Matrix.CreateScale(0.01f) 
                * Matrix.CreateRotationY(MathHelper.ToRadians(90));
            if (chosenPoolType == SeltanoPoolType.Seltano02)
            {
                DrawFoliage(Foliage, 0, foliageWorld, prefViewMatrix, projectionMatrix, 0);
            }
            ScreenManager.Game.GraphicsDevice.BlendState = BlendState.Opaque;

            camera.View = prefViewMatrix;

            level.DrawMen(time);
            camera.View = viewMatrix;
        }
        #endregion
        #endregion

        /// <summary>
        /// Spiral spin angle in radians, advanced in Update and read by DrawSpirals.
        /// </summary>
        float rotY = 0; 
        /// <summary>
        /// True from a pause request until the first HandleInput after the pause menu closes.
        /// </summary>
        bool gamePaused;
        /// <summary>
        /// Set on each Update from otherScreenHasFocus and combined with the focus delay in
        /// HandleInput.
        /// </summary>
        bool GameLevelNowHasFocus = true;

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Frame order: begin bloom capture and clear; set the default states; pull the camera
            // matrices from the water renderer and let it draw the scene through three callbacks.
            // Then the pool area and six spirals are drawn, bloom is resolved, and finally the 2D
            // overlay is drawn.
            GraphicsDevice device = ScreenManager.Game.GraphicsDevice;

            // BeginDraw comes before Clear, so the clear applies to bloom's capture target rather
            // than the back buffer.
            bloom.BeginDraw();
            device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Gray, 1.0f, 0);

            // Hidden again on every frame so the game's own component drawing skips bloom.
            bloom.Visible = false;

            device.DepthStencilState = DepthStencilState.Default;
            device.BlendState = BlendState.Opaque;
            device.SamplerStates[0] = SamplerState.LinearWrap;

            // The camera position and both matrices come from the active water renderer. If
            // neither renderer exists, the matrices keep last frame's values.
            if (water != null)
            {
                camera.Position = water.GetCameraPosition();
                water.GetMatrices(out viewMatrix, out projectionMatrix);
            }
            else if (water4 != null)
            {
                camera.Position = water4.GetCameraPosition();
                water4.GetMatrices(out viewMatrix, out projectionMatrix);
            }

            camera.View = viewMatrix;
            camera.Projection = projectionMatrix;
            // Published to static fields for code that reads the matrices without going through
            // the camera.
            SeltanoGame.ViewMatrix = viewMatrix;
            SeltanoGame.ProjectionMatrix = projectionMatrix;

            // The three delegates are scene passes for the water renderer. The first uses
            // viewMatrix and the second uses the alternate view from GetMatrices2. The third
            // re-reads the matrices into the fields before drawing, so after this call the fields
            // hold whatever the renderer returned last.
            if (water != null)
            {
                water.Draw(delegate
                    { DrawObjects(gameTime); },
                 delegate
                {
                    DrawObjects(gameTime, water.GetMatrices2());
                },
                 delegate
                 {
                     water.GetMatrices(out viewMatrix, out projectionMatrix);
                     DrawObjects(gameTime);
                 });
            }
            else if (water4 != null)
            {
                water4.Draw(delegate
                { DrawObjects(gameTime); },
                 delegate
                 {
                     DrawObjects(gameTime, water4.GetMatrices2());
                 },
                 delegate
                 {
                     water4.GetMatrices(out viewMatrix, out projectionMatrix);
                     DrawObjects(gameTime);
                 });
            }

            // Non-premultiplied blending for the pool area and spirals drawn after the water
            // passes.
            device.BlendState = BlendState.NonPremultiplied;

            int i;
            poolArea.DrawArea(viewMatrix, projectionMatrix);
            // Six spirals are drawn, so level.Spirals must hold at least six world matrices.
            for (i = 0; i < 6; i++)
            {
                DrawSpirals(viewMatrix, projectionMatrix, level.Spirals[i]);
            }
    
            // Resolves the captured scene through the bloom effect before the 2D overlay, so the
            // HUD and titles are not bloomed.
            bloom.Draw(gameTime);

            // Immediate mode draws each call at once in call order, so each shadow ends up beneath
            // the text drawn after it.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            
            // The safe area taken from the viewport and adjusted by the helper anchors the HUD,
            // status message and titles.
            Rectangle safeArea = ExtraFunctions.SimulateSafeArea(ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea);
            hud.DrawHUD(spriteBatch, safeArea, gameTime);

            // The status text is drawn twice: in black at an offset of (4, 4) as a shadow, then in
            // yellow 70 pixels below the top of the safe area.
            if (level.GameStatusMessage != "")
            {
                spriteBatch.DrawString(generalFont, level.GameStatusMessage, new Vector2(safeArea.X + 4, safeArea.Y + 74), Color.Black, Alignment.Left);
                spriteBatch.DrawString(generalFont, level.GameStatusMessage, new Vector2(safeArea.X, safeArea.Y + 70), Color.Yellow, Alignment.Left);
            }

            string tmp = poolArea.TotalAngels.ToString();

            /*============= Pool of ============*/
            string title = "Pool of Seltano";
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            // The anchor is half the measured width with zero height, so the title is centred
            // horizontally on the viewport and hangs down from base_line. The origin is in
            // unscaled units, and DrawString applies the 0.75 scale to it as well, so the centring
            // still holds.
            Vector2 size = seltanoHeaderFont.MeasureString(title);
            Vector2 anchor = size;
            anchor.X /= 2;
            anchor.Y = 0;
            float base_line = safeArea.Y + 7;
            // A black copy at base_line and a light yellow copy 2 pixels higher give the title a
            // drop shadow below it.
            spriteBatch.DrawString(seltanoHeaderFont, title, new Vector2(
                viewport.Width / 2,
                base_line),
                Color.Black, 0, anchor, 0.75f, SpriteEffects.None, 0);
            spriteBatch.DrawString(seltanoHeaderFont, title, new Vector2(
                viewport.Width / 2,
                base_line - 2),
                Color.LightYellow, 0, anchor, 0.75f, SpriteEffects.None, 0);
            /*============= Synevel's ============*/
            title = "Synevel's";
            size = seltanoHeaderFont.MeasureString(title);
            anchor = size;
            anchor.X /= 2;
            anchor.Y = 0;
            // The smaller line, at 0.45 scale, starts 3 pixels above the top of the safe area,
            // while the main title starts 7 pixels below it; the same shadow technique is used.
            base_line = safeArea.Y - 3;
            spriteBatch.DrawString(seltanoHeaderFont, title, new Vector2(
                viewport.Width / 2,
                base_line),
                                                   Color.Black, 0, anchor, 0.45f, SpriteEffects.None, 0);
            spriteBatch.DrawString(seltanoHeaderFont, title, new Vector2(
                viewport.Width / 2,
                base_line - 2),
                Color.LightYellow, 0, anchor, 0.45f, SpriteEffects.None, 0);

            spriteBatch.End();

            // SpriteBatch leaves its own depth, blend and sampler states on the device, so the 3D
            // defaults are restored for whatever draws next.
            device.DepthStencilState = DepthStencilState.Default;
            device.BlendState = BlendState.Opaque;
            device.SamplerStates[0] = SamplerState.LinearWrap;

            // During a transition, TransitionAlpha rises toward 255 as the screen becomes visible,
            // so 255 - TransitionAlpha is the remaining fade. For example, an alpha of 200 gives a
            // fade amount of 55.
            if (TransitionPosition > 0f)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        #endregion
    }
}
