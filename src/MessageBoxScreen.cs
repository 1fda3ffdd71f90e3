/*
 * Popup confirmation screen. The constructors either build a text message, optionally with the
 * button hint appended, or take a ready-made image; all of them mark the screen as a popup with
 * 0.2 s fades. HandleInput raises Accepted or Cancelled so the caller can react, then exits the
 * box; CancelOnly blocks acceptance. Draw dims whatever lies beneath and slides the image into the
 * centre of the viewport. The text constructors have no image: theirs is the gradient texture, with
 * the message written on it.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Seltano.HelperClasses;




namespace Seltano
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    internal class MessageBoxScreen : GameScreen
    {
        string message;
        Texture2D gradientTexture;
        Texture2D popupTexture;
        /// <summary>
        /// When true, a select press is ignored and only back or cancel close the box.
        /// </summary>
        bool CancelOnly;

 
        /// <summary>
        /// Both events are raised before the box starts to exit; with no subscribers the box simply
        /// closes.
        /// </summary>
        public event EventHandler<EventArgs> Accepted;
        public event EventHandler<EventArgs> Cancelled;

        #region Initialization

        /// <summary>
        /// Constructor automatically includes the standard "A=ok, B=cancel"
        /// usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message)
            : this(message, true)
        { }


        /// <summary>
        /// Constructor lets the caller specify whether to include the standard
        /// "A=ok, B=cancel" usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message, bool includeUsageText)
        {
            if (includeUsageText)
            {
                // The hint lines go after a newline, so the caller's message stays first.
                this.message = message + "\nA button, Space, Enter = ok" +
                                         "\nB button, Esc = cancel";
            }
            else
            {
                this.message = message;
            }


            // Marked as a popup so that screens underneath do not transition off while it shows.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

        }

        /// <summary>
        /// Gracefully fade in the angry red bubble message screen texture
        /// </summary>
        public MessageBoxScreen(Texture2D texture)
        {
            popupTexture = texture;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Gracefully fade in the angry red bubble message screen texture
        /// Allow cancel button only
        /// </summary>
        public MessageBoxScreen(Texture2D texture, bool cancelonly)
        {
            // Only this constructor can set CancelOnly; the others leave it false.
            CancelOnly = cancelonly;
            popupTexture = texture;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent MessageBoxScreen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "gradient");
            if (popupTexture == null)
                popupTexture = gradientTexture;
        }

        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // With CancelOnly set, a select press falls through to the back and cancel checks
            // instead of accepting.
            if (input.MenuSelect && (!CancelOnly))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new EventArgs());

                ExitScreen();
            }
            else if (input.MenuBack)
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new EventArgs());

                ExitScreen();
            }
            else if (input.MenuCancel)
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new EventArgs());

                ExitScreen();
            }



        }


        #endregion

        #region Draw

        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Integer math: at full alpha, 255 * 2 / 3 dims the back buffer by 170, so the scene
            // beneath stays partly visible and fades along with the box.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            // the custom pop up texture has a game specific logo set up with the game title.
            // It will gradiently pop open and closed with the screen transition.

            // Animate the position of the prompt message to prepare to fade in 
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Centres the image: on a viewport 1280 wide, an image 600 wide starts at x 340.
            // Integer division drops half pixels.
            Vector2 position = new Vector2((viewport.Width / 2) - (popupTexture.Width / 2), (viewport.Height / 2) - (popupTexture.Height / 2));

            // While opening, the image slides down from up to 256 px above centre; while closing,
            // it slides down to up to 512 px below centre, eased by the squared position.
            if (ScreenState == ScreenState.TransitionOn)
                position.Y -= transitionOffset * 256;
            else
                position.Y += transitionOffset * 512;

            // Print it to the screen

            Rectangle projection = new Rectangle();
            projection.X = (int)position.X;
            projection.Y = (int)position.Y;
            // Drawn at the texture's own size, with no scaling.
            projection.Width = popupTexture.Width;
            projection.Height = popupTexture.Height;

            Color color = Color.White * (TransitionAlpha / 255f);

            spriteBatch.Begin();
            spriteBatch.Draw(popupTexture,
                projection,
                color);
            if (message != null)
                spriteBatch.DrawString(ScreenManager.Font, message, position + (new Vector2(projection.Width, projection.Height) - ScreenManager.Font.MeasureString(message)) / 2, color);

            spriteBatch.End();
        }


        #endregion
    }
}
