/*
 * Shows the last credits page. After one second it removes the shared MainCreditsScreen parent
 * from the screen manager. After twenty seconds, or at once on MenuBack, it stops the Music,
 * Interface and Default sound categories and replaces itself with a MainMenuScreen. Unlike the
 * earlier pages it adds no further credits screen, and it fades in over two seconds instead of
 * one. The IsOnBackGround and IsFading flags stop each timed action from repeating on later
 * frames.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano
{
    public class Credits9Screen : MenuScreen
    {
        Texture2D BackGroundTexture;

        MainCreditsScreen ParentScreen;

        float screenDelay;

        /// <summary>
        /// Latched at the one-second mark so the parent is removed from the ScreenManager only
        /// once.
        /// </summary>
        bool IsOnBackGround = false;
        /// <summary>
        /// Set at the start of OnContinue so the twenty-second check in Update does not start
        /// another exit and another main menu on the following frames.
        /// </summary>
        bool IsFading = false;

        public Credits9Screen()
            : base("")
        {
            StartScreen();
        }

        public Credits9Screen(ScreenManager screenManager, MainCreditsScreen parentScreen)
            : base("")
        {
            this.ScreenManager = screenManager;
            ParentScreen = parentScreen;
            ParentScreen.currentScreen = this;
            StartScreen();
        }

        void StartScreen()
        {
            BackGroundTexture = ScreenManager.Game.Content.Load<Texture2D>(HelperClasses.AssetsPaths.TEXTURES_DIRECTORY + "Credits//CreditsScreens9");

            TransitionOnTime = System.TimeSpan.FromSeconds(2.0f);
            TransitionOffTime = System.TimeSpan.FromSeconds(1.0f);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (ParentScreen.AllScreensOut)
            {
                ExitScreen();
            }
            else
            {
                screenDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (screenDelay >= 1f && !IsOnBackGround)
                {
                    IsOnBackGround = true;
                    // shouldGoAway is set on the parent just before it is removed from the
                    // ScreenManager. The ParentScreen reference is kept, so AllScreensOut is still
                    // read on every later frame.
                    ParentScreen.shouldGoAway = true;
                    ScreenManager.RemoveScreen(ParentScreen);
                }
                // Needs IsOnBackGround, so the parent has already been removed before this page
                // leaves.
                if (screenDelay >= 20f && IsOnBackGround && IsFading == false)
                {
                    OnContinue();
                }
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputState input)
        {            
            if (input.MenuBack)
            {
                OnBack();
            }
        }


        protected override void OnContinue()
        {
            IsFading = true;
            // The three categories are stopped before ExitScreen and before the main menu is
            // added.
            Sounds.Sound.StopCategory("Music");
            Sounds.Sound.StopCategory("Interface");
            Sounds.Sound.StopCategory("Default");
            Sounds.Sound.Update();
            ExitScreen();
            ScreenManager.AddScreen(new MainMenuScreen(false));
        }

        protected override void OnBack()
        {
            // Backing out of the final page ends the credits the same way the timer does: it goes
            // to the main menu instead of calling the parent's GoBack.
            OnContinue();
        }

        public override void UnloadContent()
        {
            BackGroundTexture = null;
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 bgPos = new Vector2(0, 0);
            float transition = (float)System.Math.Pow(TransitionPosition, 2);
            Vector2 textPos = new Vector2(0, 0);

            if (ScreenState == ScreenState.TransitionOn)
            {
                bgPos.X -= transition * 256;
                textPos.X -= transition * 256;
            }
            else
            {
                bgPos.X += transition * 512;
                textPos.X += transition * 512;
            }

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Color tintColour = Color.White * (TransitionAlpha / 255f);

            // The rectangle is anchored at the origin, so the slide offset above does not move
            // this page; only the alpha fade shows.
            Rectangle rect = new Rectangle(0, 0, viewport.Width, viewport.Height);
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, tintColour);
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
