/*
 * Defines the first game level as a thin subclass of GameLevels. Loading, initialization,
 * unloading, drawing of the men and disposal all pass straight to the base class. Its only step of
 * its own is in Update, which reduces GamePlayDuration by the elapsed seconds, then checks Enabled
 * before running the base update.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Seltano.HelperClasses;
#endregion

namespace Seltano.GameLogic
{
    public class Level1 : GameLevels
    {
        #region Initialization
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game"></param>
        public Level1(Microsoft.Xna.Framework.Game game) : base(game) { }


        public override void LoadContents()
        {
            base.LoadContents();

        }   // End of LoadContents


        public override void Initialize()
        {

            base.Initialize();

        }   // End of Initialize


        protected override void UnloadContent()
        {
            base.UnloadContent();

        }   // End of UnloadContent






        public override void UnLoad()
        {
            base.UnLoad();

        }   // End of UnLoad
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            float deltaTime = (float)(gameTime.ElapsedGameTime.TotalSeconds);


            GamePlayDuration -= deltaTime;
            // A disabled level has already had its duration reduced above, but it skips
            // base.Update and everything that call drives for this frame.
            if (!Enabled)
                return;

            base.Update(gameTime);

        }   // End of Update
        

        public void DrawMen(GameTime time)
        {
            base.DrawMen(time);

        }   // End of DrawMen
        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }   // End of Level1 Class
}
