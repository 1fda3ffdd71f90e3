/*
 * Drives a vertical menu of picture entries. Input moves a wrapping selection index and sends at
 * most one command per frame to overridable handlers; Update refreshes every entry with whether it
 * is highlighted; Draw lays the entries out inside the title-safe area. During transitions the
 * entries and the title scroll slide sideways by the squared transition position and fade with the
 * transition alpha. Subclasses fill MenuEntries and override the On handlers, since by default
 * only cancel and select do anything.
 */
namespace Seltano
{
    using Seltano.HelperClasses;
    using Seltano.Sounds;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;

    public abstract class PictorialMenuScreen : GameScreen
    {
        protected IList<PictorialMenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        /// <summary>
        /// Entries are drawn top-down in list order, and selectedEntry indexes into this list.
        /// </summary>
        List<PictorialMenuEntry> menuEntries = new List<PictorialMenuEntry>();
        /// <summary>
        /// Changed only by HandleInput, and it wraps at both ends instead of clamping.
        /// </summary>
        int selectedEntry;
        string menuTitle;
        Alignment alignment = Alignment.LowerLeft;

        public enum Alignment
        {
            UpperLeft,
            LowerLeft
        }

        /// <summary>
        /// When true, Draw pushes the list further down the screen; the single-argument constructor
        /// leaves it false.
        /// </summary>
        bool UseAlignment;

        public PictorialMenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public PictorialMenuScreen(string menuTitle, bool useAlignment, Alignment align)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            UseAlignment = useAlignment;
            alignment = align;
        }

        public override void HandleInput(InputState input)
        {
            if (input.MenuUp)
            {
                // Wrapping example: from entry 0 in a 4-entry menu, Up gives -1 and then 3, and
                // Down from 3 gives 4 and then 0.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;

            }

            if (input.MenuDown)
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // Navigation runs before this chain, so a frame with both Down and Select acts on the
            // newly highlighted entry. The chain fires at most one command per frame, with Select
            // ahead of Quit, Continue, Back and Cancel.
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

        protected virtual void OnSelectEntry(int entryIndex)
        {
            // Sends the command to whichever entry is currently highlighted.
            menuEntries[selectedEntry].OnSelectEntry();
        }

        protected virtual void OnContinue()
        {
           
        }

        /// <summary>
        /// These event-handler forms let the commands be wired to events, and they forward to the
        /// virtual versions.
        /// </summary>
        protected void OnContinue(object sender, EventArgs e)
        {
            OnContinue();
        }

        protected virtual void OnBack()
        {
            
        }

        protected void OnBack(object sender, EventArgs e)
        {
            
        }

        protected virtual void OnQuitScreen()
        {
        }

        protected void OnQuitScreen(object sender, EventArgs e)
        {
            OnQuitScreen();
        }

        protected virtual void OnCancel()
        {
            // By default cancel closes this screen, and subclasses override it to add sounds or
            // navigation.
            ExitScreen();
        }

        protected void OnCancel(object sender, EventArgs e)
        {
            OnCancel();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < menuEntries.Count; i++)
            {

                // An inactive screen shows no highlight, so no entry updates as selected while
                // another screen has focus.
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteFont font = this.ScreenManager.Font;
            Rectangle titleSafeArea = Seltano.HelperClasses.ExtraFunctions.SimulateSafeArea(this.ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea);

            // Example: a safe area at (64, 36) gives a start of (67.2, 36), and without alignment
            // Y then becomes 104.4.
            Vector2 position = new Vector2(titleSafeArea.X * 1.05f, titleSafeArea.Y);

            if (!UseAlignment)
                position.Y *= 2.9f;
            else
            {
                position.Y *= 3.8f;
                // The aligned layout reads the first entry's height, so it needs at least one
                // entry.
                position.Y += MenuEntries[0].GetHeight(this) * 4.7f;
            }
            
            // Squaring eases the slide. A position of 0.5 gives 0.25, shifting items 64 px left
            // while coming on or 128 px right otherwise.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 titlePos = new Vector2(titleSafeArea.X - 90, titleSafeArea.Y - 40);            

            if (ScreenState == ScreenState.TransitionOn)
            {
                position.X -= transitionOffset * 256;
                titlePos.X -= transitionOffset * 256;
            }
            else
            {
                position.X += transitionOffset * 512;
                titlePos.X += transitionOffset * 512;
            }


            this.ScreenManager.SpriteBatch.Begin();

            if (menuTitle != "")
            {
                // The scroll backdrop is a fixed 590 by 560 rectangle, anchored 90 px left of and
                // 40 px above the safe area, and is drawn only when a title exists.
                Rectangle dest = new Rectangle((int)titlePos.X, (int)titlePos.Y, 590, 560);

                this.ScreenManager.SpriteBatch.Draw(this.ScreenManager.ScrollTexture, dest, Color.White * (TransitionAlpha / 255f));
            }


            // draw each entry in the menu
            for (int i = 0; i < menuEntries.Count; i++)
            {
                PictorialMenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                // Entries are spaced at three quarters of their height, so a 40 px entry moves the
                // next one down by 30 px.
                position.Y += menuEntry.GetHeight(this) * 0.75f; // add the height of this entry to the position
            }

            // obtain the correct position
            if (menuTitle != "")
            {
                // The title sits right-aligned near the safe area's right edge and drops by up to
                // 100 px as the screen transitions.
                Vector2 pos = new Vector2((titleSafeArea.X + titleSafeArea.Width * 0.95f), titleSafeArea.Y * 1.00f);
                Vector2 origin = Vector2.Zero;
                Color menuColor = Color.White * (TransitionAlpha / 255f);
                Color menuShiningSheenColor = Color.Gainsboro;
                pos.Y += transitionOffset * 100;

                // draw the menu title
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.MenuFont, menuTitle, pos, menuColor, Seltano.HelperClasses.Alignment.Right);

                string gamertag = this.ScreenManager.CurrentGamerTag;
                Vector2 size = this.ScreenManager.Font.MeasureString(gamertag);

                // Only the main menu shows the gamer tag. It is drawn twice, 8 px apart, brown
                // below and light grey above; each copy is centred by using half the measured size
                // as origin and is scaled to 0.75.
                if (menuTitle == "MAIN MENU")
                {
                    pos = new Vector2(titleSafeArea.X + 200, titleSafeArea.Y + 35 + transitionOffset * 100);
                    this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, gamertag, pos, Color.Brown, 0, size / 2, 0.75f, SpriteEffects.None, 0);

                    pos = new Vector2(titleSafeArea.X + 200, titleSafeArea.Y + 27 + transitionOffset * 100);
                    this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, gamertag, pos, menuShiningSheenColor, 0, size / 2, 0.75f, SpriteEffects.None, 0);
                }               
            }
            this.ScreenManager.SpriteBatch.End();
        }
    }
}
