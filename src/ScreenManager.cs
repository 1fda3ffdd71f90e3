/*
 * Keeps the stack of game screens and drives them each frame as an XNA drawable component. Update
 * walks the stack from top to bottom, deciding which screen gets input and which screens are
 * covered, and Draw paints the stack from bottom to top. It loads the shared fonts, menu art and
 * option textures once and exposes them to the screens, along with the signed-in gamer data.
 * Screens join through AddScreen and leave through RemoveScreen, which load or unload their
 * content once the manager is initialized. FadeBackBufferToBlack darkens the whole viewport for
 * fades and popups.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Seltano
{
    /// <summary>
    /// Manage all screens in the game
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region External Variables
        // a spritebatch for drawing/measuring strings and such
        public HelperClasses.AlignedSpriteBatch SpriteBatch { get { return spriteBatch; } }
        // The font used by all labels in menus
        public SpriteFont Font { get { return font; } }
        // The font for menu items
        public SpriteFont MenuFont { get { return menuFont; } }
        /// <summary>
        /// These textures are null until LoadContent runs, and after that they are only read
        /// through these properties.
        /// </summary>
        public Texture2D MenuTexture { get { return menuTexture; } }
        public Texture2D LoadingTexture { get { return loadingTexture; } }
        public Texture2D ControllerTexture { get { return controllerTexture; } }
        public Texture2D ControllerTexture2 { get { return controllerTexture2; } }
        public Texture2D RotorTexture { get { return rotorTexture; } }
        public Texture2D VelsalioSplashTexture { get { return velsalioSplashTexture; } }
        public Texture2D SeltanoSplashTexture { get { return seltanoSplashTexture; } }
        public Texture2D WantToQuitTexture { get { return wantToQuitTexture; } }
        public Texture2D RequiredPrivilegeTexture { get { return requiredPrivilegeTexture; } }
        public Texture2D WantToQuitGameTexture { get { return wantToQuitGameTexture; } }
        public Texture2D QuotationTexture { get { return quotationTexture; } }
        public Texture2D ScrollTexture { get { return scrollTexture; } }

        /// <summary>
        /// Public fields that LoadContent assigns, so screens that read them before content is
        /// loaded get null.
        /// </summary>
        public Texture2D PlayOptionsBackGroundTexture;
        public Texture2D PlayLocationBackGroundTexture;
        /// <summary>
        /// The index into these arrays is the option's position in its menu; LoadContent fixes that
        /// order.
        /// </summary>
        public Texture2D[] GameModeOptionTextures;
        public Texture2D[] GameLocationOptionTextures;

        // Gamer information variables
        public bool GamerSignedIn { get { return gamerSignedIn; } set { gamerSignedIn = value; } }
        /// <summary>
        /// The manager only stores these gamer values; they are set and read from outside this
        /// class.
        /// </summary>
        public Texture2D GamerTagTexture { get { return gamerTagTexture; } set { gamerTagTexture = value; } }
        public Gamer CurrentGamer { get { return currentGamer; } set { currentGamer = value; } }
        public string CurrentGamerTag { get { return currentGamerTag; } set { currentGamerTag = value; } }

        // Should the Screen Manager produce debug trace strings of its on activity?
        public bool TraceEnabled { get { return traceEnabled; } set { traceEnabled = value; } }
        #endregion

        #region Private Variables
        // The ScreenManager maintains a (back to front) stack of all screens
        // which have been created and not yet destroyed
        List<GameScreen> screens = new List<GameScreen>();
        // The ScreenManager maintains a temporary list of all screens to
        // update each cycle, because screens can add or remove in response
        // to updates.
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        // The input state will not change once until next update, so it is
        // used extensively to for input management and to cache the input
        // so that it doesn't have to keep accessing the input managers.
        InputState input = new InputState();

        // Gamer logged last logged in
        string currentGamerTag = "";

        // is there an active gamer logged in?
        bool gamerSignedIn;

        // texture with gamerTag
        Texture2D gamerTagTexture;

        // the current gamer
        Gamer currentGamer;
        
        // has the game been initialized yet?
        bool isInitialized;

        // spritebatch for drawing/measuring strings and such
        HelperClasses.AlignedSpriteBatch spriteBatch;
        // the single, master font for the game
        SpriteFont font;
        // the menu font for the game
        SpriteFont menuFont;
        // a blank texture, for fading in/out
        Texture2D blankTexture;
        // loading texture
        Texture2D loadingTexture;
        // the menu texture
        Texture2D menuTexture;
        /// <summary>
        /// Splash, prompt and controller art that LoadContent fills once and the read-only
        /// properties above expose.
        /// </summary>
        Texture2D controllerTexture;
        Texture2D controllerTexture2;
        Texture2D rotorTexture;
        Texture2D velsalioSplashTexture;
        Texture2D seltanoSplashTexture;
        Texture2D wantToQuitTexture;
        Texture2D wantToQuitGameTexture;
        Texture2D requiredPrivilegeTexture;
        Texture2D scrollTexture;
        Texture2D quotationTexture;
        // if true, product trace messages to listeners
        bool traceEnabled;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {

        }

        /// <summary>
        /// Initialize the screen manager.
        /// </summary>
        public override void Initialize()
        {
            // For a DrawableGameComponent, base.Initialize loads content, and that also loads
            // every screen already added. isInitialized is set only afterwards, so a screen added
            // before this point is loaded once, here, and never again by AddScreen.
            base.Initialize();
            isInitialized = true;
        }
        #endregion

        #region virtual methods

        /// <summary>
        /// Load the content.
        /// </summary>
        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new HelperClasses.AlignedSpriteBatch(GraphicsDevice);
            // Both fonts and the blank fade texture must load before any screen draws, because
            // every screen reaches them through this manager.
            font = content.Load<SpriteFont>(Seltano.HelperClasses.AssetsPaths.FONTS_DIRECTORY + "My");
            menuFont = content.Load<SpriteFont>(Seltano.HelperClasses.AssetsPaths.FONTS_DIRECTORY + "menuFont");
            blankTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Blank");

            this.loadingTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "loading");
            this.menuTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "MenuTitle");
            this.controllerTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GameControls");
            this.controllerTexture2 = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GameControls2");
            this.rotorTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "rotor");
            this.velsalioSplashTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "VelsalioSplash");
            this.seltanoSplashTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "SeltanoSplash");
            this.wantToQuitTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Want2Quit");
            this.requiredPrivilegeTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "PurchasePrivilege");
            this.wantToQuitGameTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Want2QuitGame");
            this.scrollTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Scroll");
            this.quotationTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Quotation");
            this.PlayOptionsBackGroundTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//GameModeScreenBg");
            this.PlayLocationBackGroundTexture = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//GameLocationScreenBg");

            // The order is untimed, then timed from 4 minutes down to 90 seconds, matching the
            // asset names; a mode menu must index it in this same order.
            this.GameModeOptionTextures = new Texture2D[5];
            this.GameModeOptionTextures[0] = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//UnTimedMenu");
            this.GameModeOptionTextures[1] = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//TimedMenu4mins");
            this.GameModeOptionTextures[2] = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//TimedMenu3mins");
            this.GameModeOptionTextures[3] = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//TimedMenu2mins");
            this.GameModeOptionTextures[4] = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//TimedMenu90secs");

            // One texture for each of the three pool locations, indexed 0 to 2.
            this.GameLocationOptionTextures = new Texture2D[3];
            this.GameLocationOptionTextures[0] = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//Pool1Menu");
            this.GameLocationOptionTextures[1] = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//Pool2Menu");
            this.GameLocationOptionTextures[2] = content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "GamePlay//Pool3Menu");

            // preload for each game screen
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }

        /// <summary>
        /// Unload the content
        /// </summary>
        protected override void UnloadContent()
        {
            // This unloads every screen still on the stack; screens already removed were unloaded
            // by RemoveScreen.
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        #endregion

        #region Update and Draw
        /// <summary>
        /// Allows each screen to run logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepad
            input.Update();

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            // Screens added during this frame's updates are not in the copy, so they first update
            // next frame. RemoveScreen also takes a screen out of the copy, so a screen removed
            // mid-loop is not updated.
            foreach (GameScreen screen in screens)
            {
                screensToUpdate.Add(screen);
            }

            // Loop as long as there are screens waiting to be updated.

            bool otherScreenHasFocus = !Game.IsActive;
            // When the game window is inactive, otherScreenHasFocus starts true, so no screen
            // receives input this frame.
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                // The copy is taken from the end, so the topmost screen is updated first.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);
                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Example with the stack [background, menu, popup], all active: the popup updates
                // uncovered and takes input. The menu updates uncovered but without focus, and
                // because the menu is not a popup, the background updates as covered.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                    {
                        // A popup leaves coveredByOtherScreen false, so the screens under it keep
                        // updating as uncovered.
                        coveredByOtherScreen = true;
                    }
                }
            }

            // Print debug trace?
            if (traceEnabled)
            {
                TraceScreens();
            }
        }

        /// <summary>
        /// Output a trace message 
        /// </summary>
        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
            {
                // Names are listed from the bottom of the stack to the top.
                screenNames.Add(screen.GetType().Name);
            }

            Trace.WriteLine(string.Join(", ", screenNames.ToArray()));
        }

        /// <summary>
        /// Tells each screen to draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The list is walked from bottom to top, so later screens paint over earlier ones.
            foreach (GameScreen screen in screens)
            {
                // Don't redraw screens that can't be seen
                if (screen.ScreenState != ScreenState.Hidden)
                {
                    screen.Draw(gameTime);
                }
            }

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen)
        {
            // The screen must know its manager before LoadContent, because it loads shared assets
            // through it.
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }

        /// <summary>
        /// Same steps as the other AddScreen, plus the screen is handed back typed as
        /// MainMenuScreen; a change to one overload must be made in both.
        /// </summary>
        public void AddScreen(MainMenuScreen screen, out MainMenuScreen scrn)
        {
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
            scrn = screen;
        }

        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so 
        /// the screen can gradually transition off rather than 
        /// just being instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                // Before initialization no screen content has been loaded, so there is nothing to
                // unload.
                screen.UnloadContent();
            }

            screens.Remove(screen);
            // Removing from the update copy stops a screen that exits during Update from being
            // updated later in the same frame.
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// Expose an array holding all the screens. We return a copy rather
        /// than the real master list, because screens should only ever be added
        /// or removed using the AddScreen and RemoveScreen methods
        /// </summary>
        public GameScreen[] GetScreens()
        {
            // The returned array is a snapshot; adding or removing screens afterwards does not
            // change it.
            return screens.ToArray();
        }

        /// <summary>
        /// Helper draws a translucent black fullscreen sprite, used for fading
        /// screens in and out, and for darkening the background behind popups.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            // The rectangle covers the full current viewport, not only the title-safe area.
            Viewport viewport = GraphicsDevice.Viewport;

            // This opens and closes its own Begin/End pair on the shared batch.
            spriteBatch.Begin();
            // The alpha is cast to byte without a check, so 0 to 255 gives clear to opaque black
            // (128 is about half dark), while 256 wraps to 0.
            spriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height),
                             Color.Black * ((byte)alpha / 255f));

            spriteBatch.End();
        }
        #endregion
    }

}
