/*
 * Shows a popup pause menu over the running game with Resume, Quit and, in trial mode, an unlock
 * entry, and keeps that list in step with the trial state. Choosing Quit opens a confirmation box,
 * and accepting it loads the background and main menu screens. Choosing unlock goes through
 * sign-in, the purchase privilege check and then the marketplace. Draw dims the screens underneath
 * and removes the unlock entry once the game is no longer a trial. It also rebuilds the whole list
 * when BackgroundScreen reports that the game owner just left while the game is still a trial.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Seltano.HelperClasses;
using Seltano.Sounds;


namespace Seltano
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {

        #region Fields

        /// <summary>
        /// These are kept as fields so Draw and ReLoadAllMenus can find and remove the exact entry
        /// objects that were added.
        /// </summary>
        private MenuEntry buyGameMenuEntry;
        private MenuEntry resumeGameMenuEntry;
        private MenuEntry quitGameMenuEntry;

        #endregion


        public PauseMenuScreen() : base("Game Paused")
        {           
            // Marks the menu as a popup over the game screen. Draw then darkens whatever lies
            // beneath it.
            this.IsPopup = true;

            this.LoadAllMenus();

        }   // End of PauseMenuScreen

        #region Load Menus

        private void LoadAllMenus()
        {
            // Create our menu entries.
            this.buyGameMenuEntry = new MenuEntry("UnLock Full Game");
            this.resumeGameMenuEntry = new MenuEntry("Resume Game");
            this.quitGameMenuEntry = new MenuEntry("Quit Game");


            // Hook up menu event handlers.
            this.buyGameMenuEntry.Selected += UnLockFullGameMenuEntrySelected;
            // Resume reuses the menu's own cancel handler, so choosing it does the same as
            // pressing cancel.
            this.resumeGameMenuEntry.Selected += OnCancel;
            this.quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;



            // In trial mode the order is unlock, resume, quit; otherwise it is just resume and
            // quit. The trial state is checked only when the list is built, and Draw and
            // ReLoadAllMenus keep it current afterwards.
            if (Guide.IsTrialMode)
            {
                // Add entries to the menu.     
                this.MenuEntries.Add(this.buyGameMenuEntry);
            }
            this.MenuEntries.Add(this.resumeGameMenuEntry);
            this.MenuEntries.Add(this.quitGameMenuEntry);

        }   // End of LoadAllMenus

        #endregion

        #region Handle Input Menu

        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            Sound.Play("ButtonClick1");

            // The box shows a texture owned by ScreenManager instead of text. The game is left
            // only if its Accepted event fires.
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(this.ScreenManager.WantToQuitGameTexture);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            this.ScreenManager.AddScreen(confirmQuitMessageBox);

        }   // End of QuitGameMenuEntrySelected



        void UnLockFullGameMenuEntrySelected(object sender, EventArgs e)
        {
            // The trial state can change while the menu is open, so it is checked again here.
            // Outside trial mode, choosing this entry does nothing.
            if (Guide.IsTrialMode)
            {
                try
                {
                    // There are three outcomes. A signed-in gamer who may purchase gets the
                    // marketplace for the preferred controller. A signed-in gamer without that
                    // privilege gets a message box. With no signed-in gamer, the sign-in guide
                    // opens with one pane and offline accounts allowed.
                    if ((BackgroundScreen.SignedInGamer != null))
                    {
                        if ((BackgroundScreen.SignedInGamer.Privileges.AllowPurchaseContent))
                        {
                            // Show the purchase screen.
                            Guide.ShowMarketplace((PlayerIndex)BackgroundScreen.PreferredControllerIndex);
                        }
                        else
                        {
                            // The player does not have permission to make purchases.              
                            MessageBoxScreen MBSScreen = new MessageBoxScreen(this.ScreenManager.RequiredPrivilegeTexture, true);
                            // Only the Cancelled event is hooked, and its handler just plays a
                            // click.
                            MBSScreen.Cancelled += ConfirmMessageBoxCancelled;

                            this.ScreenManager.AddScreen(MBSScreen);
                        }
                    }
                    else
                    {
                        // The player might be a guest, so give them a chance to sign in.
                        Guide.ShowSignIn(1, false);
                    }
                }
                catch (Exception)
                {
                    // Any exception from these Guide calls is caught and only signalled to the
                    // player with an error sound. The menu stays as it was.
                    Sound.Play("InvalidSelect");
                }
            }
        }   // End of UnLockFullGameMenuEntrySelected


        /// <summary>
        /// Event handler for when the user selects cancel on the required privilege message box.
        /// </summary>
        void ConfirmMessageBoxCancelled(object sender, EventArgs e)
        {
            Sound.Play("ButtonClick1");
        }



        /// <summary>
        /// Event handler for when the user selects ok on the "Are you sure
        /// you want to quit" message box. This uses the loading screen to
        /// transition from the game back to the main menu screen.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            // The new BackgroundScreen and MainMenuScreen are the screens handed to the loading
            // screen to show once the game is left.
            Sound.Play("ButtonClick1");

            // Go to the main menu
            LoadingScreen.Load(this.ScreenManager, false, new GameScreen[] { new BackgroundScreen(), 
                                                                                  new MainMenuScreen()});

        }   // End of ComfirmQuitMessageBoxAccepted

        #endregion

        #region Update and Draw

        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            this.ScreenManager.FadeBackBufferToBlack(this.TransitionAlpha / 3);

            // Once the game is no longer a trial, the unlock entry is removed here. The Contains
            // check makes this do nothing on later frames, and any exception from editing the list
            // is ignored. Dividing TransitionAlpha by three above keeps the darkening to a third:
            // 255 gives 85.
            if (!Guide.IsTrialMode)
            {
                if ((this.buyGameMenuEntry != null))
                {
                    try
                    {
                        if (this.MenuEntries.Contains(this.buyGameMenuEntry))
                        {
                            this.MenuEntries.Remove(this.buyGameMenuEntry);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            if ((BackgroundScreen.GameOwnerJustLeft && Guide.IsTrialMode))
            {
                // Clearing the flag first makes the rebuild run once per event instead of on every
                // frame.
                BackgroundScreen.GameOwnerJustLeft = false;
                this.ReLoadAllMenus();
            }

            base.Draw(gameTime);

        }   // End of Draw

        /// <summary>
        /// Removes the three current entries, then builds new entry objects through LoadAllMenus.
        /// The list is rebuilt from scratch in the usual order, with the trial check applied again.
        /// </summary>
        private void ReLoadAllMenus()
        {
            try
            {
                if ((this.MenuEntries.Contains(this.resumeGameMenuEntry)))
                {
                    this.MenuEntries.Remove(this.resumeGameMenuEntry);
                }

                if ((this.MenuEntries.Contains(this.quitGameMenuEntry)))
                {
                    this.MenuEntries.Remove(this.quitGameMenuEntry);
                }

                if ((this.MenuEntries.Contains(this.buyGameMenuEntry)))
                {
                    this.MenuEntries.Remove(this.buyGameMenuEntry);
                }
            }
            catch (Exception)
            {

            }
            // LoadAllMenus replaces all three fields with new entries, so the removed entries are
            // no longer referenced here.
            this.LoadAllMenus();

        }   // End of Reload Menus

        #endregion

    }   // End of PauseMenuScreen Class
}   // End of namespace
