/*
 * Fills the viewport with one opaque background texture that fades in from black during its
 * transition and is never treated as covered by the screens above it. It loads through its own
 * ContentManager, so unloading frees only its own assets. The class also carries public static
 * fields for the signed-in gamer, controller choice, mode and location indices, the chosen level
 * and screen, and loading flags. These exist once for the whole program rather than once per
 * screen.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Seltano.GameLogic;
using Seltano.HelperClasses;
using Seltano.Sounds;
#endregion

namespace Seltano
{
    /// <summary>
    /// The background screen sits behind all the other menu screens.
    /// It draws a background image that remains fixed in place regardless
    /// of whatever transitions the screens on top of it may be doing.
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        /// <summary>
        /// A private content manager, so its Unload releases the background texture without
        /// touching the game's shared Content.
        /// </summary>
        ContentManager content;
        Texture2D backgroundTexture;

        public static SignedInGamer SignedInGamer;
        public static PlayerIndex GameOwnerPlayerIndex = PlayerIndex.One;
        public static int PreferredControllerIndex = 0;

        public static int ModeIndex = 0;
        public static int LocationIndex = 0;
        public static bool IsLoadingGamePlay = false;
        public static float GamePlayLoadingDelay = 2f;
        public static bool SaveDataLoaded = false;
        public static bool PreferredControllerSelected = false;

        public static bool GameOwnerJustLeftGamePlay = false;
        public static bool GameOwnerJustLeft = false;
        public static bool GameOwnerIsAtGamePlay = false;
        public static bool GameOwnerShouldLeaveGamePlay = false;


        public static bool BeginLoadData = false;

        public static GameLevels ChosenLevel;

        public static GameScreen ChosenScreen;

        float LoadGameDataDelay = 0f;

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        public override void LoadContent()
        {
            // Created once and reused if LoadContent runs again.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "background");
        }
        public override void UnloadContent()
        {
            content.Unload();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Passing false for coveredByOtherScreen keeps the base update from seeing this screen
            // as covered, so it stays drawn behind the menus.
            base.Update(gameTime, otherScreenHasFocus, false);
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Rectangle fullscreen = new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height);

            byte fade = TransitionAlpha;

            // With blending off the texture is drawn opaque and overwrites what was there, so the
            // fade has to go through the colour rather than through alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);

            // Tinting RGB by TransitionAlpha darkens the image toward black; at 128 it shows at
            // about half brightness.
            spriteBatch.Draw(backgroundTexture, fullscreen,
                               new Color(fade, fade, fade));

            spriteBatch.End();
        }
    }
}
