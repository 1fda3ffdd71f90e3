/*
 * Runs the game shell: it configures a 1280×720 full-screen, multisampled display, registers
 * itself and a fixed camera as services, and adds gamer-profile and screen-manager components with
 * a splash screen as the first screen. High-score tables live in the static SaveData, which is
 * shared by the whole game. LoadHighScores picks a storage device, showing the selector only if
 * none is connected, and then deserializes SaveData from XML. CreateNewHighScores then fills in
 * blank eleven-entry tables for any of the five levels the file lacks. Update and Draw only clear
 * the screen and defer to the components.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Seltano.GameBase.Cameras;
using Seltano.HelperClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Seltano.Sounds;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Seltano
{
    public class SeltanoGame : Game
    {
        public delegate void RenderHandler();
        /// <summary>
        /// The input states are static, so any screen can compare the previous and current frame
        /// through the class without holding a reference to the game.
        /// </summary>
        public static KeyboardState lastKeyboardState = new KeyboardState();
        public static GamePadState lastGamePadState = new GamePadState();
        public static KeyboardState currentKeyboardState = new KeyboardState();
        public static GamePadState currentGamePadState = new GamePadState();


        private const int screenWidth = 1280;
        private const int screenHeight = 720;
        
        private GraphicsDeviceManager graphics;
        private AlignedSpriteBatch spriteBatch;
        public SpriteFont generalFont;
        public SpriteFont seltanoFooterFont;
        private FixedCamera camera;
        /// <summary>
        /// View and projection are static and start as identity, so they have a defined value
        /// before any camera or screen assigns them.
        /// </summary>
        private static Matrix viewMatrix = Matrix.Identity;
        private static Matrix projectionMatrix = Matrix.Identity;
        
        public GraphicsDeviceManager Graphics
        {
            get { return graphics; }
        }

        public static Matrix ViewMatrix
        {
            get { return viewMatrix; }
            set { viewMatrix = value; }
        }

        public static Matrix ProjectionMatrix
        {
            get { return projectionMatrix; }
            set { projectionMatrix = value; }
        }

        public static int ScreenWidth
        {
            get { return screenWidth; }
            private set {}
        }

        public static int ScreenHeight
        {
            get { return screenHeight; }
            private set {}
        }

        private ScreenManager screenManager;
        public LocalGamerProfiles LocalGamers;
        /// <summary>
        /// Shared by the load methods: once a connected device is stored here, later loads reuse it
        /// without showing the selector again.
        /// </summary>
        public static StorageDevice StorageDevice = null;
        public StorageDeviceManager BStorageDeviceManager;
        public SaveGameStorage SaveStorage;
        /// <summary>
        /// Static because the static high-score methods read and replace it. It stays null until a
        /// load or SaveStorage assigns it.
        /// </summary>
        public static GameData SaveData;
        private int currentAnimation;

        public SeltanoGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            Window.Title = "Seltano";
            graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);

            Sound.Initialize();
            // The game registers itself as a service so components and screens can fetch it from
            // Services, for example to reach its fonts.
            Services.AddService(typeof(SeltanoGame), this);
            LocalGamers = new LocalGamerProfiles(this);
            Components.Add(LocalGamers);
            // Create the camera
            camera = new FixedCamera(new Vector3(0, 0, 50), Vector3.Zero);
            // Add the camera to the game class as a service
            Services.AddService(typeof(FixedCamera), camera);
            // Create the screenmanager
            screenManager = new ScreenManager(this);
            // Add the screenmanager to the game as a gamecomponent
            Components.Add(screenManager);
            // Create our first game screen: the logo screen
            screenManager.AddScreen(new VelsalioSplashScreen());
            
        }

        private void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            // Enable anti-aliasing on all hardware supporting DX9 and DX10
            // Four samples only take effect because Initialize also sets PreferMultiSampling.
            e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
        }

        void DeviceDisconnected(object sender, StorageDeviceEventArgs e)
        {
            // All storage devices have the potential to become disconnected;
            // force the storage device selector to be shown.
            e.EventResponse = StorageDeviceSelectorEventResponse.Force;
        }

        void DeviceSelectorCanceled(object sender, StorageDeviceEventArgs e)
        {
            // In this case, the user has backed out. We force the
            // storage device selector to be shown.
            e.EventResponse = StorageDeviceSelectorEventResponse.Force;
        }

        /// <summary>
        /// SaveStorage must be assigned before this is called. It loads the saved data, and if any
        /// of the four arrays is missing it builds an eleven-entry table of "--" names and zero
        /// scores. That table is saved at once, so the next load finds a complete table.
        /// </summary>
        public void LoadGameDataFromFile()
        {
            SaveData = SaveStorage.Load();
            // Called upon first game run, if there is no performance xml
            if (SaveData.Name == null || SaveData.HiScore == null || SaveData.Date == null || SaveData.Remarks == null)
            {
                SaveData.Name = new string[11];
                SaveData.HiScore = new int[11];
                SaveData.Date = new string[11];
                SaveData.Remarks = new string[11];
                int count = 0;

                for (count = 0; count < 11; count++)
                {
                    SaveData.Name[count] = "--";
                    SaveData.HiScore[count] = 0;
                    SaveData.Date[count] = "--";
                    SaveData.Remarks[count] = "--";
                }
                SaveStorage.Save(SaveData);
            }
        }

        /// <summary>
        /// Loads performance data from an xml file, showing the
        /// storage device selector if no device is connected.
        /// </summary>
        public static void LoadHighScores()
        {
            // When a connected device is already known, the callback runs synchronously with a
            // null result, which skips ending the selector and reuses the stored device.
            if (StorageDevice != null && StorageDevice.IsConnected)
            {
                LoadHighScoresCallback(null);
            }
            else
            {
                // Otherwise the selector runs asynchronously and the load finishes later in the
                // callback, so SaveData is not ready when this method returns.
                Guide.BeginShowStorageDeviceSelector(
                    new AsyncCallback(LoadHighScoresCallback), null);
            }
        }

        /// <summary>
        /// Callback method to load xml data into GameData object.
        /// </summary>
        /// <param name="result"></param>
        private static void LoadHighScoresCallback(IAsyncResult result)
        {
            if (result != null && result.IsCompleted)
            {
                // If the user cancels the selector this yields null, and the connection check
                // below then skips loading, leaving SaveData as it was.
                StorageDevice = Guide.EndShowStorageDeviceSelector(result);
            }
            if (StorageDevice != null && StorageDevice.IsConnected)
            {
                using (StorageContainer container = StorageDevice.OpenContainer
                ("Synevel's Pool Of Seltano"))
                {
                    string path = Path.Combine(container.Path, "HighScores9d.xml");
                    // A missing file is not an error: SaveData keeps its previous value, which may
                    // still be null.
                    if (File.Exists(path))
                    {
                        using (FileStream fileStream = File.Open(path, FileMode.Open))
                        {
                            XmlSerializer xs = new XmlSerializer(typeof(GameData));
                            // The deserialized object replaces SaveData completely. Any table
                            // absent from the XML stays null until CreateNewHighScores fills it.
                            SaveData = ((GameData)(xs.Deserialize(fileStream)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// SaveData must be non-null. Each of the five level tables is checked on its own and
        /// rebuilt only when its Name, HiScore or Date array is null, so tables that were loaded
        /// are kept. For example, if a file holds tables for levels 1–3, only levels 4 and 5 get
        /// blank entries. Nothing is written to storage here.
        /// </summary>
        public static void CreateNewHighScores()
        {
            GameData gameData = SaveData;
            if (SaveData.Name == null || SaveData.HiScore == null
            || SaveData.Date == null)
            {
                gameData.Name = new string[11];
                gameData.HiScore = new int[11];
                gameData.Date = new string[11];
                gameData.Remarks = new string[11];
                // Only the level 1 table gets a Level array, with every slot set to zero.
                gameData.Level = new int[11];

                for (int i = 0; i < gameData.Name.Length; i++)
                {
                    gameData.Name[i] = "--";
                    gameData.HiScore[i] = 0;
                    gameData.Date[i] = "--";
                    // In the rebuilt tables the Remarks slot holds a label naming the level the
                    // table belongs to.
                    gameData.Remarks[i] = "Level 1";
                    gameData.Level[i] = 0;
                }
            }
            if (SaveData.Name2 == null || SaveData.HiScore2 == null
                || SaveData.Date2 == null)
            {
                gameData.Name2 = new string[11];
                gameData.HiScore2 = new int[11];
                gameData.Date2 = new string[11];
                gameData.Remarks2 = new string[11];
                for (int i = 0; i < gameData.Name2.Length; i++)
                {
                    gameData.Name2[i] = "--";
                    gameData.HiScore2[i] = 0;
                    gameData.Date2[i] = "--";
                    gameData.Remarks2[i] = "Level 2";
                }
            }
            if (SaveData.Name3 == null || SaveData.HiScore3 == null
                || SaveData.Date3 == null)
            {
                gameData.Name3 = new string[11];
                gameData.HiScore3 = new int[11];
                gameData.Date3 = new string[11];
                gameData.Remarks3 = new string[11];
                for (int i = 0; i < gameData.Name3.Length; i++)
                {
                    gameData.Name3[i] = "--";
                    gameData.HiScore3[i] = 0;
                    gameData.Date3[i] = "--";
                    gameData.Remarks3[i] = "Level 3";
                }
            }
            if (SaveData.Name4 == null || SaveData.HiScore4 == null
                || SaveData.Date4 == null)
            {
                gameData.Name4 = new string[11];
                gameData.HiScore4 = new int[11];
                gameData.Date4 = new string[11];
                gameData.Remarks4 = new string[11];
                for (int i = 0; i < gameData.Name4.Length; i++)
                {
                    gameData.Name4[i] = "--";
                    gameData.HiScore4[i] = 0;
                    gameData.Date4[i] = "--";
                    gameData.Remarks4[i] = "Level 4";
                }
            }
            if (SaveData.Name5 == null || SaveData.HiScore5 == null
                || SaveData.Date5 == null)
            {
                gameData.Name5 = new string[11];
                gameData.HiScore5 = new int[11];
                gameData.Date5 = new string[11];
                gameData.Remarks5 = new string[11];
                for (int i = 0; i < gameData.Name5.Length; i++)
                {
                    gameData.Name5[i] = "--";
                    gameData.HiScore5[i] = 0;
                    gameData.Date5[i] = "--";
                    gameData.Remarks5[i] = "Level 5";
                }
            }
            // Assigning the result back guarantees that SaveData holds the tables filled in above.
            SaveData = gameData;
        }

        protected override void Initialize()
        {
            // Setup the graphics device to meet the desired screen resolution/dimensions
            graphics.PreferredBackBufferWidth = ScreenWidth;
            graphics.PreferredBackBufferHeight = ScreenHeight;
            graphics.PreferMultiSampling = true;
            graphics.IsFullScreen = true;
            // The changes are applied before base.Initialize, so components initialize and load
            // content against a device that already has the 1280×720 full-screen multisampled
            // settings.
            graphics.ApplyChanges();
            base.Initialize();

        }

        protected override void LoadContent()
        {
            spriteBatch = new AlignedSpriteBatch(GraphicsDevice);

            //Load our generalFont			
            generalFont = Content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "spriteFontGeneral");
            // Both fonts are public fields so screens can draw text with them through the game
            // service.
            seltanoFooterFont = Content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "SeltanoHeader");
        }


        protected override void UnloadContent()
        {
            // Both storage helpers are released and set to null, so a second unload does nothing
            // instead of removing or unloading them again.
            if (BStorageDeviceManager != null)
            {
                Components.Remove(BStorageDeviceManager);
                BStorageDeviceManager = null;
            }
            if (SaveStorage != null)
            {
                SaveStorage.UnLoad();
                SaveStorage = null;
            }

        }
        protected override void Update(GameTime gameTime)
        {
            // All per-frame logic lives in the components, such as the screen manager and gamer
            // profiles, which base.Update runs in order.
            base.Update(gameTime);
        }

        protected void Render()
        {

        }
        protected override void Draw(GameTime gameTime)
        {
            // Clears colour to black, depth to 1 (the far plane) and stencil to 0 before the
            // components draw, so each frame starts from an empty target.
            graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1, 0);

            base.Draw(gameTime);
        }
    }
}
