/*
 * Base for menu screens. Derived screens fill MenuEntries. HandleInput moves a wrapping selection
 * index and sends select, quit, continue, back and cancel presses to overridable handlers; these
 * do nothing by default except OnCancel, which exits the screen. Update advances the base
 * transition and then updates each entry, marking only the selected one and only while the screen
 * is active. Draw lays the entries out down the title-safe area and slides everything by the
 * squared transition position. When the title is not empty it also draws a scroll texture, the
 * right-aligned title and, on the main menu, the signed-in gamertag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Seltano.Sounds;
using Seltano.HelperClasses;

namespace Seltano
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        #region Fields & Properties
        public enum Alignment
        {
            UpperLeft, LowerLeft
        }

        /// <summary>
        /// List order is the on-screen order, top to bottom; selectedEntry indexes into it.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry = 0;
        string menuTitle;
        Alignment alignment = Alignment.LowerLeft;
        /// <summary>
        /// Chooses between the two vertical starting offsets in Draw. Only the second constructor
        /// sets it, so the first constructor leaves it false.
        /// </summary>
        bool UseAlignment;

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }



        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            // Half a second each way; both constructors set the same times.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public MenuScreen(string menuTitle, bool useAlignment, Alignment align)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            UseAlignment = useAlignment;
            this.alignment = align;
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if (input.MenuUp)
            {
                // Going up from the first entry wraps to the last; with no entries the index
                // becomes -1. The MenuShift sound plays on every up press, whether it wraps or
                // not.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
                    Sound.Play("MenuShift");
            }

            // Move to the next menu entry?
            if (input.MenuDown)
            {
                // Going down past the last entry wraps to 0: with 3 entries, index 2 becomes 3 and
                // then 0.
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;

                    Sound.Play("MenuShift");
            }

            // Only one of these actions fires per frame, checked in this order, so a frame that
            // reports both select and back runs only the select.
            if (input.MenuSelect)
            {
                OnSelectEntry(selectedEntry);
            }
            else if (input.MenuQuit)
            {
                OnQuitScreen();
            }
            else if (input.MenuContinue)
            {
                OnContinue();
            }
            else if (input.MenuBack)
            {
                OnBack();
            }
            else if (input.MenuCancel)
            {
                OnCancel();
            }
        }


        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            // Uses the stored selection, which the up and down checks above have already updated
            // this frame.
            menuEntries[selectedEntry].OnSelectEntry();
 
        }

        /// <summary>
        /// Handler for when the user has pressed the Select Button
        /// </summary>
        protected virtual void OnContinue()
        {
        }

        /// <summary>
        /// These event-handler overloads let a handler be attached to a MenuEntry event and pass
        /// the call on to the virtual method.
        /// </summary>
        protected void OnContinue(object sender, EventArgs e)
        {
            OnContinue();
        }

        /// <summary>
        /// Handler for when the user has pressed the Back Button
        /// </summary>
        protected virtual void OnBack()
        {
        }

        protected void OnBack(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handler for when the user has pressed the Exit Game Button
        /// </summary>
        protected virtual void OnQuitScreen()
        {
        }

        protected void OnQuitScreen(object sender, EventArgs e)
        {
            OnQuitScreen();
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel()
        {
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, EventArgs e)
        {
            OnCancel();
        }





        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base call comes first so that IsActive below reflects this frame's state.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // No entry is marked selected while another screen has focus or this one is fading
                // off.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteFont spriteFont = ScreenManager.Font;
            // All the layout below is derived from this rectangle, so the offsets scale with the
            // safe-area origin.
            Rectangle safe = ExtraFunctions.SimulateSafeArea(ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea);

            Vector2 position = new Vector2(safe.X * 1.05f, safe.Y);

            if (!UseAlignment)
            {
                // Scaling the safe-area Y sets where the first entry starts: a Y of 40 starts the
                // list at 96.
                position.Y = position.Y * 2.4f;
            }
            else
            {
                // The aligned layout starts lower: a Y of 40 gives 152, plus 4.7 times the first
                // entry's height. This branch therefore needs at least one entry.
                position.Y = position.Y * 3.8f;
                position.Y += menuEntries[0].GetHeight(this) * 4.7f;
            }
            
            // Animate the position of the screen.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // The scroll texture's top-left corner sits 90 px left of and 40 px above the safe
            // area.
            Vector2 scrollPosition = new Vector2(safe.X - 90, safe.Y - 40);

            // Squaring eases the slide. At position 0.5 the offset is 0.25, which moves the
            // content 64 px left while fading on or 128 px right while fading off.
            if (ScreenState == ScreenState.TransitionOn)
            {
                position.X -= transitionOffset * 256;
                scrollPosition.X -= transitionOffset * 256;
            }
            else
            {
                position.X += transitionOffset * 512;
                scrollPosition.X += transitionOffset * 512;
            }
    
            Vector2 PromptPosition;
               
            // The alpha follows TransitionAlpha, so the scroll and entries fade as they slide.
            Color color = Color.White * (TransitionAlpha / 255f);
            Color promptColor = Color.Gainsboro;



            // Draw the menu scroll.
            ScreenManager.SpriteBatch.Begin();

            // An empty title skips the scroll, the title and the gamertag, leaving only the
            // entries.
            if (menuTitle != "")
            {
                Rectangle menuAreaProjection = new Rectangle((int)scrollPosition.X, (int)scrollPosition.Y, 590, 560);

                ScreenManager.SpriteBatch.Draw(ScreenManager.ScrollTexture, menuAreaProjection,
                   Color.White * (TransitionAlpha / 255f));
            }

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                // Each entry advances the position by three quarters of its own height, so entries
                // sit closer together than their full height.
                position.Y += menuEntry.GetHeight(this) * 0.75f;
            }
                    // spit out what's in the prompt string
            if (menuTitle != "")
            {
                // The title is anchored at 95 percent of the safe width and drawn right-aligned so
                // that it ends there; it drops by up to 100 px during a transition.
                PromptPosition = new Vector2(safe.X + (safe.Width * 0.95f), safe.Y * 1.00f);

                position = Vector2.Zero;
                color = Color.White * (TransitionAlpha / 255f);
                promptColor = Color.Gainsboro;

                PromptPosition.Y += transitionOffset * 100;
                ScreenManager.SpriteBatch.DrawString(ScreenManager.MenuFont, menuTitle, PromptPosition, color, HelperClasses.Alignment.Right);

                // draw gamertag on the title screen

                if (BackgroundScreen.SignedInGamer != null)
                {
                    // The gamertag is also stored on the screen manager, for every titled menu,
                    // although it is drawn only on the main menu.
                    string textToDraw = ScreenManager.CurrentGamerTag = BackgroundScreen.SignedInGamer.Gamertag;
                    Vector2 textSize = ScreenManager.Font.MeasureString(textToDraw);
                    if (menuTitle == "MAIN MENU")
                    {
                        PromptPosition = new Vector2(safe.X + 200, safe.Y + 35 + (transitionOffset * 100));
                        // The origin is half the measured size, so the text is centred on
                        // PromptPosition. The brown copy sits 8 px below the Gainsboro copy drawn
                        // next, so it shows beneath it.
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, textToDraw, PromptPosition, Color.Brown, 0f, textSize / 2, .75f, SpriteEffects.None, 0f);
                        PromptPosition = new Vector2(safe.X + 200, safe.Y + (27) + (transitionOffset * 100));
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, textToDraw, PromptPosition, promptColor, 0f, textSize / 2, .75f, SpriteEffects.None, 0f);
                    }
                }

            }
            

            // A single Begin/End pair wraps all the drawing above, so every draw call here shares
            // one batch.
            ScreenManager.SpriteBatch.End();
        }


        #endregion
    }
}
