/*
 * The game's main menu. It builds its entries, adding the unlock entry only in trial mode, and
 * wires each one to a handler that plays a click and usually swaps this screen for the next. Each
 * Update advances a timer that plays the start-up sound once after 0.1 seconds. While no gamer is
 * signed in, Update also polls the preferred controller and copies the gamer, gamertag and picture
 * onto ScreenManager. It drops the unlock entry once the game leaves trial mode, and rebuilds all
 * entries when BackgroundScreen reports that the owner left during a trial. Cancel and Exit ask
 * for confirmation, then load the quit screen that matches the trial state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Seltano
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    public class MainMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry tutorialsMenuEntry;
        MenuEntry playNewGameMenuEntry;
        MenuEntry highScoresMenuEntry;
        MenuEntry optionsMenuEntry;
        MenuEntry creditsMenuEntry;
        MenuEntry buyGameMenuEntry;
        MenuEntry exitMenuEntry;

        /// <summary>
        /// Set when a purchase handler opens the Guide sign-in. Update uses it to run one extra
        /// focused update after the Guide closes.
        /// </summary>
        bool GuideWasPressed = false;

        

        /// <summary>
        /// musicDelay counts the seconds since this screen began updating. SignInDelay is copied
        /// from it every frame while it is at most 5000.
        /// </summary>
        float musicDelay = 0f;
        float SignInDelay = 0f;
        float LoadGameDataDelay = 0f;

        /// <summary>
        /// When true, the start-up sound and music resume are not triggered by this screen.
        /// </summary>
        public bool soundFired = false;
        public bool signedIn = false;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        public MainMenuScreen()
            : base("MAIN MENU")
        {
            // The default constructor leaves soundFired false, so the start-up sound plays 0.1
            // seconds in.
            StartScreen(false);
        }


        public MainMenuScreen(bool IsSoundFired)
            : base("MAIN MENU")
        {
            StartScreen(IsSoundFired);
        }

        private void StartScreen(bool isSoundFired)
        {
            // The entries are built before soundFired and the transition times are set. Their
            // order in MenuEntries is the order in which they appear on screen.
            LoadAllMenus();
            soundFired = isSoundFired;

            // The screen fades in over 1 second and out over half a second.
            TransitionOnTime = System.TimeSpan.FromSeconds(1.0);
            TransitionOffTime = System.TimeSpan.FromSeconds(0.5);
        }



        /// <summary>
        /// Every call creates new MenuEntry objects and subscribes their handlers. Any earlier
        /// entries must therefore be removed first, as ReLoadAllMenus does, or both sets would
        /// appear.
        /// </summary>
        private void LoadAllMenus()
        {
            tutorialsMenuEntry = new MenuEntry("How To Play This Game");
            playNewGameMenuEntry = new MenuEntry("New Game");
            highScoresMenuEntry = new MenuEntry("HighScores");

            optionsMenuEntry = new MenuEntry("Game Controls");
            creditsMenuEntry = new MenuEntry("Credits");
            buyGameMenuEntry = new MenuEntry("UnLock Full Game");
            exitMenuEntry = new MenuEntry("Exit Game");

            // Hook up menu event handlers.
            tutorialsMenuEntry.Selected += TutorialsMenuEntrySelected;
            playNewGameMenuEntry.Selected += PlayNewGameMenuEntrySelected;
            highScoresMenuEntry.Selected += LoadHighScoresMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            creditsMenuEntry.Selected += CreditsMenuEntrySelected;
            buyGameMenuEntry.Selected += UnLockFullGameMenuEntrySelected;
            // Exit is bound to an OnCancel overload that takes event arguments, not to a handler
            // declared here.
            exitMenuEntry.Selected += OnCancel;
            // Add entries to the menu.
            MenuEntries.Add(tutorialsMenuEntry);
            MenuEntries.Add(playNewGameMenuEntry);
            MenuEntries.Add(highScoresMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(creditsMenuEntry);
            // Trial mode is checked only when the entries are built. Update removes the entry
            // later if the game is unlocked.
            if (Guide.IsTrialMode)
            {
                MenuEntries.Add(buyGameMenuEntry);
            }
            MenuEntries.Add(exitMenuEntry);
        }

        #endregion

        #region Update and Handle Input

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                        bool coveredByOtherScreen)
        {
            // Add to the variable that controls the delay to load saved data
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            LoadGameDataDelay += dt;

            // Fire off sounds after 0.1 second
            if (musicDelay <= 5000)
            {
                musicDelay+= dt;

                SignInDelay = musicDelay;
            }
            else
            {
                musicDelay = 0;
            }

            // At 60 frames per second, 0.1 seconds is reached after about six frames. The sound is
            // played, the Music category resumed, and the sound engine updated once so both take
            // effect.
            if (musicDelay >= 0.1f && !soundFired)
            {
                Sounds.Sound.Play("Solution");
                Sounds.Sound.ResumeCategory("Music"); // Fade into the SceneTrack
                Sounds.Sound.Update();
                soundFired = true;
            }
            if (!this.ScreenManager.GamerSignedIn)
            {
                if (SignInDelay >= 1f)
                {
                    // SignedInGamers returns null when no gamer is signed in on that controller.
                    // The stored preferred index is cast to PlayerIndex to look it up.
                    if (Gamer.SignedInGamers[(PlayerIndex)BackgroundScreen.PreferredControllerIndex] != null)
                    {
                        ScreenManager.GamerSignedIn = true;
                        ScreenManager.CurrentGamer = BackgroundScreen.SignedInGamer =
                            Gamer.SignedInGamers[(PlayerIndex)BackgroundScreen.PreferredControllerIndex];
                        ScreenManager.CurrentGamerTag = ScreenManager.CurrentGamer.Gamertag;
                        // The profile picture is kept on ScreenManager, together with the gamer
                        // and gamertag, for other screens to read.
                        ScreenManager.GamerTagTexture =
                            ScreenManager.CurrentGamer.GetProfile().GamerPicture;
                    }
                    else
                    {
                        // SignInDelay is recopied from musicDelay on the next frame, so this reset
                        // lasts one frame. After the first second, the check therefore runs on
                        // almost every frame until a gamer appears.
                        SignInDelay = 0;
                    }
                }
            }

            // Once the full game is bought, IsTrialMode turns false and the unlock entry is
            // removed on the next update. The Contains check means the removal happens only once.
            if (!Guide.IsTrialMode && buyGameMenuEntry != null)
            {
                try
                {
                    if (MenuEntries.Contains(buyGameMenuEntry))
                    {
                        MenuEntries.Remove(buyGameMenuEntry);
                    }
                }
                catch (System.Exception)
                {
                    // Just ignore it
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // After the Guide closes, the base update runs a second time in the same frame with
            // focus and no covering screen. This lets the menu respond even if the first call was
            // told another screen had focus.
            if (GuideWasPressed && !Guide.IsVisible)
            {
                GuideWasPressed = false;
                base.Update(gameTime, false, false);
            }

            // The flag is cleared before rebuilding, so the menu is rebuilt only once each time
            // BackgroundScreen raises it.
            if (BackgroundScreen.GameOwnerJustLeft && Guide.IsTrialMode)
            {
                BackgroundScreen.GameOwnerJustLeft = false;
                ReLoadAllMenus();
            }

        }

        
        /// <summary>
        /// ReLoad all menu options is the user chooses to "Unlock the"FULL GAME"
        /// This way we can do buy game testing and first time at buy game testing without crashing
        /// </summary>
        private void ReLoadAllMenus()
        {
            // Each entry is removed only if present. The try keeps a failed removal from skipping
            // the rebuild below.
            try
            {
                if (MenuEntries.Contains(tutorialsMenuEntry))
                {
                    MenuEntries.Remove(tutorialsMenuEntry);
                }
                if (MenuEntries.Contains(playNewGameMenuEntry))
                {
                    MenuEntries.Remove(playNewGameMenuEntry);

                }
                if (MenuEntries.Contains(highScoresMenuEntry))
                {
                    MenuEntries.Remove(highScoresMenuEntry);

                }
                if (MenuEntries.Contains(optionsMenuEntry))
                {
                    MenuEntries.Remove(optionsMenuEntry);

                }
                if (MenuEntries.Contains(creditsMenuEntry))
                {
                    MenuEntries.Remove(creditsMenuEntry);

                }
                if (MenuEntries.Contains(buyGameMenuEntry))
                {
                    MenuEntries.Remove(buyGameMenuEntry);

                }
                if (MenuEntries.Contains(exitMenuEntry))
                {
                    MenuEntries.Remove(exitMenuEntry);

                }
            }
            catch (System.Exception)
            {
                // If any of them are no longer in the MenuEntries, just move on
            }

            // The rebuild adds the unlock entry again, because this runs only in trial mode.
            LoadAllMenus();
        }
        /// <summary>
        /// All input handling is left to the base menu screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);
        }


        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        void PlayNewGameMenuEntrySelected(object sender, System.EventArgs e)
        {
            Sounds.Sound.Play("ButtonClick1");
            // The main menu transitions off while the next screen is added to the same manager.
            ExitScreen();
            this.ScreenManager.AddScreen(new PlayOptionsMenuScreen(true, ScreenManager));
        }

        /// <summary>
        /// Event handler for when the Load Saved Game menu entry is selected.
        /// </summary>
        void LoadSavedGameMenuEntrySelected(object sender, System.EventArgs e)
        {
            Sounds.Sound.Play("ButtonClick1");
            ExitScreen();
            this.ScreenManager.AddScreen(new PlayOptionsMenuScreen(true, ScreenManager));
        }

        /// <summary>
        /// Shows the high scores, or offers the full game while in trial mode.
        /// </summary>
        void LoadHighScoresMenuEntrySelected(object sender, System.EventArgs e)
        {
            // In the full game, the high scores open only once BackgroundScreen.SaveDataLoaded is
            // true; otherwise selecting this entry does nothing. In trial mode it behaves like the
            // unlock entry.
            if (!Guide.IsTrialMode)
            {
                if (BackgroundScreen.SaveDataLoaded)
                {
                    Sounds.Sound.Play("ButtonClick1");
                    // Music is stopped and flushed, then two cues play and the Music category is
                    // resumed.
                    Sounds.Sound.StopCategory("Music"); ;
                    Sounds.Sound.Update();
                    Sounds.Sound.Play("ride-all-day");
                    Sounds.Sound.Play("applause-4");
                    Sounds.Sound.ResumeCategory("Music");
                    Sounds.Sound.Update();
                    ExitScreen();
                    this.ScreenManager.AddScreen(new HighScoresScreen(this.ScreenManager));
                }
            }
            else
            {
                try
                {
                    // No signed-in gamer leads to the sign-in Guide. A gamer without purchase
                    // rights gets a privilege message box. Otherwise the Marketplace opens for the
                    // preferred controller.
                    if (BackgroundScreen.SignedInGamer != null)
                    {
                        if (BackgroundScreen.SignedInGamer.Privileges.AllowPurchaseContent)
                        {
                            Guide.ShowMarketplace((PlayerIndex)BackgroundScreen.PreferredControllerIndex);
                        }
                        else
                        {
                            MessageBoxScreen messageBox = new MessageBoxScreen(this.ScreenManager.RequiredPrivilegeTexture, true);
                            messageBox.Cancelled += ConfirmMessageBoxCancelled;
                            this.ScreenManager.AddScreen(messageBox);
                        }
                    }
                    else
                    {
                        // One sign-in pane is shown, and offline profiles are allowed.
                        // GuideWasPressed records whether the Guide actually opened.
                        Guide.ShowSignIn(1, false);

                        GuideWasPressed = Guide.IsVisible;

                    }
                }
                catch (System.Exception)
                {
                    // Any exception from the Guide calls, such as the Guide already being open,
                    // plays an error cue instead of leaving the handler.
                    Sounds.Sound.Play("InvalidSelect"); // Ignore locked out options, do not select them
                }
            }
        }
        /// <summary>
        /// The main menu is not exited, so the controls screen is added on top of it.
        /// </summary>
        void OptionsMenuEntrySelected(object sender, System.EventArgs e)
        {
            Sounds.Sound.Play("ButtonClick1");
            this.ScreenManager.AddScreen(new ControllerScreen());
        }

        void TutorialsMenuEntrySelected(object sender, System.EventArgs e)
        {
            Sounds.Sound.Play("ButtonClick1");
            ExitScreen();
            // The main menu exits before the help screen is added.
            this.ScreenManager.AddScreen(new MainHelpScreen(true, ScreenManager));
        }

        void CreditsMenuEntrySelected(object sender, System.EventArgs e)
        {
            Sounds.Sound.Play("ButtonClick1");
            // Uses the same stop, play and resume sequence as the high scores entry, then swaps to
            // the credits screen.
            Sounds.Sound.StopCategory("Music");
            Sounds.Sound.Update();
            Sounds.Sound.Play("ride-all-day");
            Sounds.Sound.Play("applause-4");
            Sounds.Sound.ResumeCategory("Music");
            Sounds.Sound.Update();
            ExitScreen();
            this.ScreenManager.AddScreen(new MainCreditsScreen(this.ScreenManager));
        }


        /// <summary>
        /// When the buyGameMenuEntry is selected 
        /// </summary>
        void UnLockFullGameMenuEntrySelected(object sender, System.EventArgs e)
        {
            // Outside trial mode this handler does nothing.
            if (Guide.IsTrialMode)
            {
                try
                {
                    if (BackgroundScreen.SignedInGamer != null)
                    {
                        if (BackgroundScreen.SignedInGamer.Privileges.AllowPurchaseContent)
                        {
                            Guide.ShowMarketplace((PlayerIndex)BackgroundScreen.PreferredControllerIndex);
                        }
                        else
                        {
                            MessageBoxScreen messageBox = new MessageBoxScreen(this.ScreenManager.RequiredPrivilegeTexture, true);
                            messageBox.Cancelled += ConfirmMessageBoxCancelled;
                            this.ScreenManager.AddScreen(messageBox);
                        }
                    }
                    else
                    {
                        Guide.ShowSignIn(1, false);

                        GuideWasPressed = Guide.IsVisible;

                    }
                }
                catch (System.Exception)
                {
                    Sounds.Sound.Play("InvalidSelect"); // Ignore locked out options, do not select them
                }
            }
        }


        /// <summary>
        /// When the user cancels the main menu, ask whether they
        /// really want to quit the game.
        /// </summary>
        protected override void OnCancel()
        {
            Sounds.Sound.Play("ButtonClick1");
            // The quit box is built from the texture ScreenManager holds for it.
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(this.ScreenManager.WantToQuitTexture);

            // Only acceptance is handled; cancelling just closes the box and leaves the menu.
            confirmQuitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            this.ScreenManager.AddScreen(confirmQuitMessageBox);
        }

        public override void UnloadContent()
        {
            // Clearing to black when content is unloaded leaves a blank frame rather than the last
            // menu image.
            this.ScreenManager.GraphicsDevice.Clear(Color.Black);
        }
        /// <summary>
        /// Used by the privilege message box; it plays only the click.
        /// </summary>
        void ConfirmMessageBoxCancelled(object sender, System.EventArgs e)
        {
            Sounds.Sound.Play("ButtonClick1");
        }
        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// want to quit" message box. This uses the loading screen to
        /// transition to the matching quit screen.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, System.EventArgs e)
        {
            Sounds.Sound.Play("ButtonClick1");
            // The quit screen is chosen from the trial state at the moment of confirmation, and
            // loaded through LoadingScreen.
            if (Guide.IsTrialMode)
            {
                LoadingScreen.Load(this.ScreenManager, false, new GameScreen[] { new QuitBuyGameScreen(this.ScreenManager) });
            }
            else
            {
                LoadingScreen.Load(this.ScreenManager, false, new GameScreen[] { new QuitFullGameScreen(this.ScreenManager) });
            }
        }


        #endregion
    }
}
