/*
 * Shows a game-over banner that slides in, bobs up and down, and after five seconds adds a prompt
 * to press Back. LoadContents must run before DrawHUD, because drawing uses both banner textures.
 * Update advances the elapsed time and the transition position only while IsGameOver is set.
 * DrawHUD draws into a sprite batch that the caller has already begun, picking the banner by
 * GameOverState.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.HelperClasses;

namespace Seltano
{
    public class GameOverBanners : Microsoft.Xna.Framework.GameComponent
    {
        /// <summary>
        /// Update changes this state, but only by elapsed time: TransitionOn for the first half
        /// second, then TransitionOff from five seconds.
        /// </summary>
        public ScreenState ScreenState = ScreenState.Hidden;
        
        Texture2D GameOverTexture;
        Texture2D GameOverTexture2;

        public bool IsGameOver;
        /// <summary>
        /// A value of 0 draws the first banner; any other value draws the second.
        /// </summary>
        public int GameOverState;

        float rotationY;
        float iconBlinkDelay = 2f;

        HelperClasses.AlignedSpriteBatch spriteBatch;
        SpriteFont gamerTagFont;
        SpriteFont scoresFont;

        Rectangle safeArea;

        /// <summary>
        /// A value from 0 to 1 that scales the banner's slide and bob; LoadContents starts it at 0.
        /// </summary>
        float TransitionPosition;

        public GameOverBanners(Game game)
            : base(game)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void LoadContents()
        {
            this.GameOverTexture = base.Game.Content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.HUD_DIRECTORY + "GameOver1");
            this.GameOverTexture2 = base.Game.Content.Load<Texture2D>(Seltano.HelperClasses.AssetsPaths.HUD_DIRECTORY + "GameOver2");

            Viewport viewport = this.Game.GraphicsDevice.Viewport;
            TransitionPosition = 0;
        }

        public void UnLoad()
        {

        }

        public override void Update(GameTime gameTime)
        {
            if (this.IsGameOver)
            {
                // elapsed accumulates over the whole game-over period and drives the timed state
                // changes and the bob.
                elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
                rotationY += elapsed * 10;
                if (iconBlinkDelay > 0)
                {
                    iconBlinkDelay -= elapsed;
                }
                if (this.elapsed <= 0.5f)
                {
                    this.ScreenState = ScreenState.TransitionOn;
                }
                if (elapsed >= 5)
                {                    
                    this.ScreenState = ScreenState.TransitionOff;
                }

                // With direction 1 the position only grows, at a rate that takes one second to go
                // from 0 to 1, and it is then clamped at 1.
                this.UpdateTransition(gameTime, TimeSpan.FromSeconds(1), 1);
            }

            base.Update(gameTime);
        }

        float elapsed;
        float gameOverElapsed;

        /// <summary>
        /// The batch and safe area are kept for DrawIcons. Drawing happens only while IsGameOver is
        /// set.
        /// </summary>
        public void DrawHUD(HelperClasses.AlignedSpriteBatch spriteBatch, SpriteFont font, Rectangle safeArea, GameTime gameTime)
        {
            this.spriteBatch = spriteBatch;
            this.safeArea = safeArea;

            if (this.IsGameOver)
            {
                DrawIcons(gameTime, font);
            }
        }

        private void DrawIcons(GameTime gameTime, SpriteFont font)
        {
            // This is a separate timer advanced per draw, and it controls when the exit prompt
            // appears.
            gameOverElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Squaring eases the slide. For example, a position of 0.5 gives 0.25.
            float transition = (float)Math.Pow(TransitionPosition, 2);
            Vector2 pos = new Vector2(0, 0);

            Viewport viewport = base.Game.GraphicsDevice.Viewport;
            if (this.GameOverState == (int)GameOverStates.GAMEOVER)
            {
                // Example with a 1280-pixel viewport, a 400-pixel banner and transition 1: X = 640
                // - 200 = 440. The Y offset swings ±15 pixels around the vertical centre, with a
                // period of about 1.26 s.
                pos.X += transition * (viewport.Width / 2) - GameOverTexture.Width / 2;
                pos.Y += transition * (float)(15 * Math.Sin(elapsed * 5))
                        + viewport.Height / 2 - GameOverTexture.Height / 2;

                Rectangle r = new Rectangle((int)pos.X, (int)(pos.Y),
                              GameOverTexture.Width, GameOverTexture.Height);
                spriteBatch.Draw(this.GameOverTexture, r, Color.White);
            }
            else
            {
                pos.X += transition * (viewport.Width / 2) - GameOverTexture2.Width / 2;
                pos.Y += transition * (float)(15 * Math.Sin(elapsed * 5))
                        + viewport.Height / 2 - GameOverTexture2.Height / 2;

                Rectangle r = new Rectangle((int)pos.X, (int)(pos.Y),
                              GameOverTexture2.Width, GameOverTexture2.Height);
                spriteBatch.Draw(this.GameOverTexture2, r, Color.White);
            }

            // The prompt is drawn twice: black 3 pixels lower as a shadow, then white on top, both
            // anchored above the bottom of the safe area.
            if (this.gameOverElapsed >= 5)
            {                
                string text = "Press BACK to exit";
                Vector2 size = font.MeasureString(text);
                spriteBatch.DrawString(font, text,
                    new Vector2(viewport.Width / 2,
                        safeArea.Y + safeArea.Height - 7),
                    Color.Black, Alignment.BottomCenter);
                spriteBatch.DrawString(font, text,
                    new Vector2(viewport.Width / 2,
                        safeArea.Y + safeArea.Height - 10),
                    Color.White, Alignment.BottomCenter);
            }              

        }

        /// <summary>
        /// Handles the transition position becoming larger or smaller over time,
        /// when transitioning between the hidden and visible states.
        /// </summary>
        private void UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float transitionDelta;

            // A zero duration jumps straight to the end, which also avoids dividing by zero.
            if (time == TimeSpan.Zero)
            {
                transitionDelta = 1;
            }
            else
            {
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                                          time.TotalMilliseconds);
            }

            // Update the transition position.
            TransitionPosition += transitionDelta * direction;
            // Clamping keeps the position within 0 to 1 however long the frame was.
            if ((TransitionPosition <= 0) || (TransitionPosition >= 1))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
            }
        }
    }
}
