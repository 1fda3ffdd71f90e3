/*
 * Runs a timed round on top of GameLevels. Each Update subtracts the elapsed seconds from
 * GamePlayDuration, writes the remainder as mm:ss into GameStatusMessage and lets the base level
 * update. When the time reaches zero, it flags the player done, shows "Time Up!", plays a track
 * and applause between stopping and resuming the Music category, and disables itself. The other
 * overrides only forward to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Seltano.Sounds;
using Seltano.GameLogic;
using Seltano.HelperClasses;


using System.Globalization;
#region FX
#endregion

namespace Seltano.GameLogic
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class Level2 : GameLevels
    {
        CultureInfo ci = new CultureInfo("en-us");
        public Level2(Game game)
            : base(game)
        {

            // Shows a single space until the first Update writes the clock.
            GameStatusMessage = " ";

        }
        public Level2(Game game, float gamePlayDuration)
            : base(game)
        {

            GameStatusMessage = " ";
            // Seconds of play; the one-argument constructor leaves GamePlayDuration as GameLevels
            // sets it.
            GamePlayDuration = gamePlayDuration;


        }
        /// <summary>
        /// Load content for classes
        /// </summary>
        public override void LoadContents()
        {
            base.LoadContents();
        }
        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// unload all data form the class
        /// </summary>
        protected override void UnloadContent()
        {
            base.UnloadContent();
        }
        public override void UnLoad()
        {
            base.UnLoad();
        }
        public override void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            GamePlayDuration -= elapsedTime;

            // The cast binds before the division. For example, 125.7 s gives 125 / 60 = 2 minutes,
            // and 125.7 % 60 = 5.7 is truncated to 5, so the message reads 02:05.
            int Minutes = (int)GamePlayDuration / 60;
            int Seconds = (int)(GamePlayDuration % 60);

            GameStatusMessage = Minutes.ToString("d2") + ":" + Seconds.ToString("d2");

            // Zero or below ends the round; just past zero the clock text is still 00:00 until
            // "Time Up!" replaces it.
            if (GamePlayDuration <= 0)
            {
                playerDone = true;

                GameStatusMessage = "Time Up!";

                Sound.StopCategory("Music");
                // Sound.Update follows each category change, so the stop and the resume are
                // applied around the two Play calls.
                Sound.Update();

                Sound.Play("ride-all-day");
                Sound.Play("applause-1");

                Sound.ResumeCategory("Music");
                Sound.Update();

                this.Enabled = false;
            }
            else
            {

                // Base level logic runs only while this level is enabled.
                if (this.Enabled == true)
                {
                    base.Update(gameTime);
                }
                else
                {
                    this.Enabled = false;
                }

            }
        }

        private void UpdatePoolArea(GameTime gameTime)
        {

            poolArea.Update(gameTime);

        }

        /// <summary>
        /// Declared without override, so this hides the base DrawMen; calls made through a
        /// GameLevels reference reach the base version.
        /// </summary>
        public void DrawMen(GameTime time)
        {
            base.DrawMen(time);

        }

        protected override void Dispose(bool disposing)
        {

            base.Dispose(disposing);
        }
    }
}
