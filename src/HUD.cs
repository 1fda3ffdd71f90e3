/*
 * Draws the in-game heads-up display and keeps its timers running. LoadContents must run before
 * any drawing: it loads the bar, the scroll, the arch angel icon and the five patient icons, takes
 * the signed-in gamer's picture and creates the game over banner. Update advances the blink timer
 * and the rotation, updates the banner, and clears or refetches the gamer picture as sign-in
 * changes. Each frame, DrawHUD stores the sprite batch and safe area in fields that
 * DrawPatientIcons and DrawAnimatedScores read. SetAnimatedScores starts a floating "+score" text
 * that DrawAnimatedScores moves upward and then ends.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Seltano.HelperClasses;
#endregion

namespace Seltano
{
    public class HUD : GameComponent
    {

        #region Fields 

        // Hold all gamer Information
        LocalGamerProfiles LocalGamer;


        // Gamer Picture
        Texture2D GamerPicture;


        // Patient icons
        public Texture2D[] Patient_Icons;


        // Arch Angel icons
        Texture2D Arch_Angel_Icon;


        // Other icons
        Texture2D UpperBar_Icon;
        Texture2D Scores_Scroll;

        


        /// <summary>
        /// The number of arch angel icons drawn along the top left. The draw loop draws one icon
        /// per unit, so 0 draws none.
        /// </summary>
        public int TotalArch_Angels = 3;
        public int Total_Leprous = 5;
        public int Total_Palsy = 5;
        public int Total_Blind = 5;
        public int Total_Demoniac = 5;
        public int Total_Minor = 5;


        /// <summary>
        /// An index into Patient_Icons, from 0 for leprous to 4 for minor, naming the icon that
        /// blinks. A value outside 0 to 4 makes every icon draw steadily.
        /// </summary>
        public int CurrentPlayerIcon = 0;
        public int PlayerScore = 0;
        string animatedScore = "";
        /// <summary>
        /// Drawn near the bottom right at 0.4 scale with a drop shadow, and only while the game is
        /// not over.
        /// </summary>
        public string LowerPaneMessage = "";

        /// <summary>
        /// When set, DrawPatientIcons skips the top bar, the mirrored scroll, the patient icons,
        /// the message and the arch angels, and switches the banner to its game over state.
        /// </summary>
        public bool IsGameOver;
        bool isDrawingAnimatedScore = false;

        Vector2 AnimatedScoreOrigin;
        /// <summary>
        /// Milliseconds gathered since the floating score started. It is reset to 0 when the text
        /// reaches the top.
        /// </summary>
        float TransitionPosition;
        /// <summary>
        /// Seconds left in the current blink cycle. Update counts it down, and DrawPatientIcons
        /// resets it to 2 once it reaches zero.
        /// </summary>
        float iconBlinkDelay = 2;

        AlignedSpriteBatch spriteBatch;
        SpriteFont gamerTagFont;
        SpriteFont scoresFont;
        Rectangle safeArea;
        float rotationY;
        /// <summary>
        /// Set while no gamer is signed in, so the picture is fetched exactly once when a gamer
        /// signs in again.
        /// </summary>
        bool reTakeGamerPicture;


        public GameOverBanners GameOverBanner;
        #endregion

        #region Initialization

        /// <summary>
        /// Default Ctor
        /// </summary>
        /// <param name="game"></param>
        public HUD(Game game) : base(game) { }


        public override void Initialize()
        {

            base.Initialize();

        }   // End of Initialize



        public void LoadContents()
        {
            this.UpperBar_Icon = Game.Content.Load<Texture2D>(AssetsPaths.HUD_DIRECTORY + "UpperBar_Icon");

            this.Scores_Scroll = Game.Content.Load<Texture2D>(AssetsPaths.HUD_DIRECTORY + "Scores_Scroll");

            this.Arch_Angel_Icon = Game.Content.Load<Texture2D>(AssetsPaths.HUD_DIRECTORY + "Arch_Angel_Icon");

            // CurrentPlayerIcon refers to this index order.
            this.Patient_Icons = new Texture2D[5];
            this.Patient_Icons[0] = Game.Content.Load<Texture2D>(AssetsPaths.HUD_DIRECTORY + "Leprous_Icon");
            this.Patient_Icons[1] = Game.Content.Load<Texture2D>(AssetsPaths.HUD_DIRECTORY + "Palsy_Icon");
            this.Patient_Icons[2] = Game.Content.Load<Texture2D>(AssetsPaths.HUD_DIRECTORY + "Blind_Icon");
            this.Patient_Icons[3] = Game.Content.Load<Texture2D>(AssetsPaths.HUD_DIRECTORY + "Demoniac_Icon");
            this.Patient_Icons[4] = Game.Content.Load<Texture2D>(AssetsPaths.HUD_DIRECTORY + "Minor_Icon");

            // With nobody signed in, the picture stays null and is simply not drawn. Update
            // fetches it after a later sign-in.
            if ((BackgroundScreen.SignedInGamer != null))
            {
                this.GamerPicture = BackgroundScreen.SignedInGamer.GetProfile().GamerPicture;
            }

            this.gamerTagFont = Game.Content.Load<SpriteFont>(AssetsPaths.FONTS_DIRECTORY + "GamerTagFont");

            // The score font is shared through the SeltanoGame service instead of being loaded
            // again, so that service must be registered before this runs.
            this.scoresFont = (Game.Services.GetService(typeof(SeltanoGame)) as SeltanoGame).generalFont;



            this.GameOverBanner = new GameOverBanners(Game);
            this.GameOverBanner.LoadContents();

        }

        public void UnLoad()
        {
            // This only drops references; the textures stay with the game's ContentManager.
            // LoadContents must rebuild Patient_Icons before the HUD draws again.
            for (int i = 0; i < this.Patient_Icons.Length; i++)
            {
                this.Patient_Icons[i] = null;
            }
            this.Patient_Icons = null;


            this.Scores_Scroll = null;

            this.Arch_Angel_Icon = null;

        }   // End of UnLoad
        #endregion

        #region Update and Draw


        public override void Update(GameTime gameTime)
        {
            float deltaTime = (float)(gameTime.ElapsedGameTime.TotalSeconds);

            // rotationY grows by 10 per second and is clamped to the range 0 to 10000, which it
            // reaches after 1000 seconds.
            rotationY += deltaTime * 10;

            // Blink the current icon
            if (iconBlinkDelay > 0)
                iconBlinkDelay -= deltaTime;



                // Clamp rotation
                rotationY = MathHelper.Clamp(rotationY, 0f, 10000);

                base.Update(gameTime);
                this.GameOverBanner.Update(gameTime);


                // This is checked every frame. Signing out drops the picture and sets the flag.
                // When a gamer is signed in again, the profile is read once instead of on every
                // frame.
                if ((BackgroundScreen.SignedInGamer == null))
                {
                    this.GamerPicture = null;
                    this.reTakeGamerPicture = true;
                }
                else
                {
                    if (this.reTakeGamerPicture)
                    {
                        this.reTakeGamerPicture = false;
                        this.GamerPicture = BackgroundScreen.SignedInGamer.GetProfile().GamerPicture;
                    }
                }

        }   // End of Update



        /// <param name="score"></param>
        /// <param name="location"></param>
        public void SetAnimatedScores(string score, Vector3 location)
        {
            this.isDrawingAnimatedScore = true;
            // Each call replaces the text, the start point and the rise, so a new score takes over
            // from one that is still floating.
            this.animatedScore = "+" + score;
            this.TransitionPosition = 0;

            // The world position is raised 2 units before it is projected to screen pixels, so the
            // text starts just above the point scored.
            Point finalLocation = HelperClasses.ExtraFunctions.Convert3DPointTo2D(location + new Vector3(0, 2f, 0));

            this.AnimatedScoreOrigin.X = finalLocation.X;
            this.AnimatedScoreOrigin.Y = finalLocation.Y;

        }   // End of SetAnimatedScores


        /// <param name="spriteBatch"></param>
        /// <param name="safeArea"></param> 
        /// <param name="gameTime"></param>
        public void DrawHUD(AlignedSpriteBatch spriteBatch, Rectangle safeArea, GameTime gameTime)
        {
            // This is in milliseconds, unlike Update, which works in seconds. DrawAnimatedScores
            // scales its curve to suit milliseconds.
            float deltaTime = (float)(gameTime.ElapsedGameTime.TotalMilliseconds);


            // Both are stored for the helpers below, which take neither as a parameter, so they
            // must be set before those calls.
            this.spriteBatch = spriteBatch;
            this.safeArea = safeArea;


            DrawPatientIcons(gameTime);
            DrawAnimatedScores(deltaTime);

        }   // End of DrawHUD



        /// <param name="delta"></param>
        private void DrawAnimatedScores(float delta)
        {
            if (this.isDrawingAnimatedScore)
            {
                // After 200 ms, TransitionPosition times 0.005 is 1, so that frame moves the text
                // up 8 pixels. At 400 ms it is 2, squared to 4, so the text moves 32 pixels; the
                // rise keeps speeding up.
                this.TransitionPosition += delta;
                float transitionOffset = (float)Math.Pow((TransitionPosition * 0.005f), 2f);


                // Calculate the animated position
                this.AnimatedScoreOrigin.Y -= transitionOffset * 8;

                // Reaching 50 pixels below the top of the safe area ends the animation and resets
                // the timer. The text is still drawn on this last frame.
                if (this.AnimatedScoreOrigin.Y <= (safeArea.Y + 50))
                {
                    this.isDrawingAnimatedScore = false;
                    this.TransitionPosition = 0;
                }

                // Drawing black first, then wheat 5 pixels up and to the left, gives the label a
                // shadow.
                spriteBatch.DrawString(this.scoresFont, this.animatedScore,
                    this.AnimatedScoreOrigin,
                    Color.Black, Alignment.Center);

                spriteBatch.DrawString(this.scoresFont, this.animatedScore,
                    new Vector2(this.AnimatedScoreOrigin.X - 5, this.AnimatedScoreOrigin.Y - 5),
                    Color.Wheat, Alignment.Center);
            }

        }   // End of DrawAnimatedScores


        /// <param name="gameTime"></param>
        private void DrawPatientIcons(GameTime gameTime)
        {

            // Draw the scores scroll at the bottom stating the score, current icon, and all remaining icons
            this.spriteBatch.Draw(this.Scores_Scroll, new Rectangle(safeArea.X,
                              safeArea.Y + safeArea.Height - Scores_Scroll.Height  + 70,
                              (int)(Scores_Scroll.Width  / 1.5f),
                              (int)(Scores_Scroll.Height / 2f)), Color.White * (200 / 255f));

            // The left scroll above is drawn in every state at two-thirds width and half height.
            // During play, a second scroll is drawn from the safe area's right edge with a 180°
            // rotation plus a vertical flip, which together mirror it left to right.
            if (!IsGameOver)
            {

                // Draw the top Icon Bar
                this.spriteBatch.Draw(this.UpperBar_Icon, new Rectangle(safeArea.X,
                    safeArea.Y,
                    this.UpperBar_Icon.Width,
                    this.UpperBar_Icon.Height), new Color(255, 255, 255, 255));



                // Draw the scores scroll at the bottom stating the score, current icon, and all remaining icons
                this.spriteBatch.Draw(this.Scores_Scroll, new Rectangle(
                    safeArea.X + safeArea.Width,
                    safeArea.Y + safeArea.Height - Scores_Scroll.Height  + 70,
                    (int)(Scores_Scroll.Width  / 0.98f),
                    (int)(Scores_Scroll.Height / 2f)), null, Color.White * (200 / 255f), MathHelper.ToRadians(180), new Vector2(0, Scores_Scroll.Height), SpriteEffects.FlipVertically, 0);

            }
            else
            {
                // The banner is switched on here but not drawn here. It is drawn at the end of
                // this method in every state.
                this.GameOverBanner.IsGameOver = true;
            }

            // Draw the gamer picture
            if ((this.GamerPicture != null))
            {
                this.spriteBatch.Draw(this.GamerPicture, new Rectangle(safeArea.X + 5, safeArea.Y + safeArea.Height - (64) - Scores_Scroll.Height  + 75, 64, 64),
                                      new Color(255, 255, 255, 255));
            }

            // Measure the players score
            Vector2 scorePos = this.scoresFont.MeasureString(this.PlayerScore.ToString());

            // Draw the players score
            this.spriteBatch.DrawString(this.scoresFont, this.PlayerScore.ToString(),
                new Vector2(safeArea.X + 36, safeArea.Y + safeArea.Height - scorePos.Y + 10),
                Color.Black, Alignment.Left);

            // The white copy sits 3 pixels up and to the left of the black one, which gives the
            // score a drop shadow.
            this.spriteBatch.DrawString(this.scoresFont, this.PlayerScore.ToString(),
               new Vector2(safeArea.X + 33, safeArea.Y + safeArea.Height - scorePos.Y + 7),
               Color.White, Alignment.Left);

            // Draw the icons for each patient type that the player needs to finish
            int patWidth = (int)(this.Patient_Icons[0].Width / 4.5f);
            // An icon 90 pixels wide gives a patWidth of 20 (90 / 4.5). The row starts 11 widths,
            // 220 pixels, left of the safe area's right edge, and each icon then steps patWidth +
            // 5, which is 25 pixels.
            int patHeight = (int)(this.Patient_Icons[0].Height / 4.5f);

            int patX = safeArea.X + safeArea.Width - (patWidth) * 11;
            int patY = 0;


            if (!IsGameOver)
            {
                for (int i = 0; i < this.Patient_Icons.Length; i++)
                {
                    // The current icon shows only while the timer is above 1, which is the first
                    // second of each 2-second cycle. At 1.5 it shows and at 0.7 it is hidden. Once
                    // Update takes the timer to zero or below, it is reset to 2 here and the icon
                    // stays hidden for that frame.
                    if (this.CurrentPlayerIcon == i)
                    {
                        if (this.iconBlinkDelay > 1)
                        {
                            this.spriteBatch.Draw(this.Patient_Icons[i],
                                new Rectangle(patX, safeArea.Y + patY, patWidth, patHeight),
                                new Color(255, 255, 255, 255));
                        }
                        else if (this.iconBlinkDelay <= 0)
                        {
                            this.iconBlinkDelay = 2;
                        }
                    }
                    else
                    {
                        this.spriteBatch.Draw(this.Patient_Icons[i],
                            new Rectangle(patX, safeArea.Y + patY, patWidth, patHeight),
                            new Color(255, 255, 255, 255));
                    }
                    // This advances for every icon, so a hidden current icon still leaves its gap.
                    patX += patWidth + 5;

                }

                // Write out the player needs..
                this.spriteBatch.DrawString(scoresFont, this.LowerPaneMessage,
                    new Vector2(safeArea.X + safeArea.Width / 2 + 230, safeArea.Y + safeArea.Height - scorePos.Y + 15),
                    Color.Black, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);


                this.spriteBatch.DrawString(scoresFont, this.LowerPaneMessage,
                   new Vector2(safeArea.X + safeArea.Width / 2 + 227, safeArea.Y + safeArea.Height - scorePos.Y + 12),
                   Color.White, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);

                // The arch angel icons use a slightly smaller scale of 1/4.8. They start at the
                // top-left corner of the safe area, one icon per remaining count.
                patWidth = (int)(this.Arch_Angel_Icon.Width / 4.8f);
                patHeight = (int)(this.Arch_Angel_Icon.Height / 4.8f);

                patX = (safeArea.X);
                patY = (safeArea.Y);

                // Draw the arch angel icons
                for (int i = 0; i < this.TotalArch_Angels; i++)
                {
                    this.spriteBatch.Draw(this.Arch_Angel_Icon,
                        new Rectangle(patX, patY, patWidth, patHeight),
                        new Color(255, 255, 255, 255));
                    patX += patWidth + 5;
                }

            }


            // Called in every state and last in this method, after all the other HUD elements.
            this.GameOverBanner.DrawHUD(spriteBatch, scoresFont, safeArea, gameTime);

        }   // End of DrawPatientIcons

        /// <param name="model"></param>
        private void DrawModel(Texture2D model)
        {


        }   // End of DrawModel

        #endregion
    }   // End of HUD Classss
}   // End of namespace
