/*
 * Shows one of five saved high-score tables over a background image, each drawn as rows of name,
 * score, date and remarks. Select cycles which table is drawn, and back stops sound, exits, adds a
 * MainMenuScreen and sets gamer presence back to the menu. StartScreen loads the texture, font and
 * save data, either from the constructor when a manager is passed or later from LoadContent. Other
 * code can drive the screen through public fields: currentScreen is removed by GoBack, and
 * shouldGoAway replaces the covered flag given to the base Update.
 */
using System;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Seltano.HelperClasses;
using Seltano.Sounds;

namespace Seltano
{
    /// <summary>
    /// Highscore screens to keep record of games played
    /// </summary>
    public class HighScoresScreen : MenuScreen
    {

        #region Fields


        Texture2D BackGroundTexture;

        /// <summary>
        /// GoBack removes this screen from the manager unless it is already exiting, and OnBack
        /// sets it to null.
        /// </summary>
        public GameScreen currentScreen;

        public GameScreen nextScreen;

        /// <summary>
        /// This selects the table Draw shows, from 0 to 4. It wraps back to 0 on select.
        /// </summary>
        int modeIndex;

        /// <summary>
        /// Update passes this to the base class in place of coveredByOtherScreen.
        /// </summary>
        public bool shouldGoAway;

        /// <summary>
        /// OnBack sets this to true once the screen has started leaving.
        /// </summary>
        public bool isKilled;

        /// <summary>
        /// This font comes from SeltanoGame's generalFont and draws the score, date and remarks
        /// columns. Names use ScreenManager.Font instead.
        /// </summary>
        SpriteFont font;
        GameData saveData;
        int[] testData = new int[10];

        #endregion

        /// <summary>
        /// The highscore screen constructor.
        /// </summary>
        public HighScoresScreen()
            : base("")
        {
            StartScreen();
        }

        public HighScoresScreen(bool IsSoundFired)
            : base("")
        {

            StartScreen();

        }

        public HighScoresScreen(ScreenManager screenManager)
            : base("")
        {
            this.ScreenManager = screenManager;
            StartScreen();
        }

        /// <summary>
        /// Loads the background and the high score data; a screen made without a manager loads
        /// them in LoadContent, once AddScreen has given it one.
        /// </summary>
        void StartScreen()
        {
            if (this.ScreenManager == null)
                return;
            BackGroundTexture = this.ScreenManager.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "HighScores//HighScoresBg");

            // entry screens have nothing to menu-entries to display - only a single background image
            // so make the transition times 1 second for good measure
            TransitionOnTime = TimeSpan.FromSeconds(1);
            TransitionOffTime = TimeSpan.FromSeconds(1);

            // The game instance is looked up through the service container to take its general
            // font.
            SeltanoGame bGame = this.ScreenManager.Game.Services.GetService(typeof(SeltanoGame)) as SeltanoGame;

            font = bGame.generalFont;

            // The save data is taken once, when content loads, and Draw reads all five tables from
            // it on every frame.
            saveData = SeltanoGame.SaveData;

            // Presence shows Leaderboards only when a gamer is signed in. OnBack switches it back
            // to AtMenu under the same check.
            if (BackgroundScreen.SignedInGamer != null)
            {
                BackgroundScreen.SignedInGamer.Presence.PresenceMode = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.Leaderboards;
            }

        }

        public override void LoadContent()
        {
            // StartScreen runs here only if the texture is still null. A screen built with a
            // manager therefore does not load twice, while one built without a manager, or
            // unloaded, loads here.
            if (BackGroundTexture == null)
                StartScreen();
        }

        /// <summary>
        /// Updates the highscore instance.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base transition logic treats the screen as covered only when shouldGoAway is
            // set, whatever screens actually lie above it.
            base.Update(gameTime, otherScreenHasFocus, shouldGoAway);

        }



        /// <summary>
        /// Handles user input.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Leave the high score screen
            if (input.MenuBack)
            {
                OnBack();
            }

            // Switch to the next high score table
            if (input.MenuSelect)
            {
                // modeIndex cycles 0, 1, 2, 3, 4, 0. For example, at 4 it becomes (4 + 1) % 5 = 0,
                // and each press plays the shift sound.
                modeIndex = (modeIndex + 1) % 5; Sound.Play("MenuShift");
            }
        }

        /// <summary>
        /// This is left empty, so continuing has no effect on this screen.
        /// </summary>
        protected override void OnContinue()
        {

        }

        /// <summary>
        /// currentScreen must be set before this call, because IsExiting is read from it. If it is
        /// not already exiting, it is removed at once, and then the screen leaves as on back.
        /// </summary>
        public void GoBack()
        {
            if (!currentScreen.IsExiting)
            {
                this.ScreenManager.RemoveScreen(currentScreen);
            }
            OnBack();

        }


        /// <summary>
        /// Returns to the main menu.
        /// </summary>
        protected override void OnBack()
        {

            Sound.StopCategory("Music");
            Sound.StopCategory("Default");
            Sound.Update();

            isKilled = true;

            Sound.Play("ButtonClick1");

            // This screen starts its one-second transition off, and a new MainMenuScreen, built
            // with false, is added to take its place.
            ExitScreen();
            this.ScreenManager.AddScreen(new MainMenuScreen(false));
            if (BackgroundScreen.SignedInGamer != null)
            {
                BackgroundScreen.SignedInGamer.Presence.PresenceMode = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.AtMenu;
            }
            // The reference is cleared on leaving, so a later GoBack would need currentScreen
            // assigned again.
            currentScreen = null;

        }

        /// <summary>
        /// Releases the background texture.
        /// </summary>
        public override void UnloadContent()
        {

            // Only the reference is dropped. A later LoadContent sees null and reloads the
            // texture.
            BackGroundTexture = null;
        }

        /// <summary>
        /// Draw highscore instance.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            // Every text column is placed relative to this rectangle, which
            // ExtraFunctions.SimulateSafeArea derives from the viewport's title-safe area.
            Rectangle displayRect = ExtraFunctions.SimulateSafeArea(this.ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea);

            Vector2 position = new Vector2(0f, 0f);

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(this.TransitionPosition, 2);

            Vector2 doubleposition = new Vector2(0f, 0f);
            // Slide bakground  animation
            if (this.ScreenState == ScreenState.TransitionOff)
            {
                position.X -= transitionOffset * 256;
                doubleposition.X -= transitionOffset * 256;

            }
            else
            {
                position.X += transitionOffset * 512;
                doubleposition.X += transitionOffset * 512;
            }

            // Draw the highscore background.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;


            Color color = Color.White * (this.TransitionAlpha / 255f);

            Rectangle rect = new Rectangle((int)doubleposition.X, (int)doubleposition.Y, viewport.Width, viewport.Height);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(BackGroundTexture, rect, color);

            // Rows start 120 pixels below the top of the safe area and move down 40 pixels each,
            // with columns at X offsets 0, 320, 500 and 800. For example, the third row is drawn
            // at Y + 200.
            int off = 0;
            int off1;
            // Draw the entries of the selected high score table

            if ((modeIndex == 0))
            {
                // The loop draws indices 0 to Length − 2, so the last array element is not drawn.
                // With 11 names, 10 rows appear. The score, date and remarks arrays are read at
                // the same index.
                for (off1 = 0; off1 <= saveData.Name.Length - 2; off1++)
                {
                    // All four columns draw at half scale in the fade colour, with names in the
                    // manager's font.
                    this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, saveData.Name[off1], new Vector2(displayRect.X, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.HiScore[off1].ToString(), new Vector2(displayRect.X + 320, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Date[off1], new Vector2(displayRect.X + 500, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Remarks[off1], new Vector2(displayRect.X + 800, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    off = off + 40;
                }
            }

            int off2;
            // The other four blocks repeat this layout over their own arrays. Only the block
            // matching modeIndex runs, so off starts at 0 for whichever table is drawn.
            if ((modeIndex == 1))
            {
                for (off2 = 0; off2 <= saveData.Name2.Length - 2; off2++)
                {
                    this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, saveData.Name2[off2], new Vector2(displayRect.X, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.HiScore2[off2].ToString(), new Vector2(displayRect.X + 320, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Date2[off2], new Vector2(displayRect.X + 500, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Remarks2[off2], new Vector2(displayRect.X + 800, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    off = off + 40;
                }
            }

            int off3;
            if ((modeIndex == 2))
            {
                for (off3 = 0; off3 <= saveData.Name3.Length - 2; off3++)
                {
                    this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, saveData.Name3[off3], new Vector2(displayRect.X, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.HiScore3[off3].ToString(), new Vector2(displayRect.X + 320, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Date3[off3], new Vector2(displayRect.X + 500, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Remarks3[off3], new Vector2(displayRect.X + 800, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    off = off + 40;
                }
            }

            int off4;
            if ((modeIndex == 3))
            {
                for (off4 = 0; off4 <= saveData.Name4.Length - 2; off4++)
                {
                    this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, saveData.Name4[off4], new Vector2(displayRect.X, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.HiScore4[off4].ToString(), new Vector2(displayRect.X + 320, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Date4[off4], new Vector2(displayRect.X + 500, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Remarks4[off4], new Vector2(displayRect.X + 800, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    off = off + 40;
                }
            }



            int off5;
            if ((modeIndex == 4))
            {
                for (off5 = 0; off5 <= saveData.Name5.Length - 2; off5++)
                {
                    this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, saveData.Name5[off5], new Vector2(displayRect.X, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.HiScore5[off5].ToString(), new Vector2(displayRect.X + 320, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Date5[off5], new Vector2(displayRect.X + 500, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    this.ScreenManager.SpriteBatch.DrawString(font, saveData.Remarks5[off5], new Vector2(displayRect.X + 800, displayRect.Y + 120 + off), color, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    off = off + 40;
                }
            }

            this.ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);

        }

    }

}
