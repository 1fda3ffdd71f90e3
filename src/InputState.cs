namespace Seltano
{
    #region Using Statements
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;

    #endregion

    /// <summary>
    /// Helper for reading input from keyboard and gamepad. This class tracks both
    /// the current and previous state of the input devices, and implements query
    /// properties for high level input actions such as "move up through the menu"
    /// or "pause the game".
    /// </summary>
    public class InputState
    {
        #region Fields

        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates;
        public readonly GamePadState[] CurrentGamePadStates;

        public readonly KeyboardState[] LastKeyboardStates;
        public readonly GamePadState[] LastGamePadStates;
        public int WhoOwnsGameIndex;
      
        #endregion
        
        #region Initialization

        /// <summary>
        /// Constructs a new input state.
        /// </summary>
        public InputState()
        {
            CurrentKeyboardStates = new KeyboardState[MaxInputs];
            CurrentGamePadStates = new GamePadState[MaxInputs];

            LastKeyboardStates = new KeyboardState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];
        }


        #endregion

        #region Public Properties
        public bool MenuUp
        {
            get { return IsNewKeyPress(Keys.Up) || 
                IsNewButtonPress(Buttons.LeftThumbstickUp); }
        }
        /// <summary>
        /// Checks for a "menu down" input action.
        /// </summary>
        public bool MenuDown
        {
            get { return IsNewKeyPress(Keys.Down) ||
                IsNewButtonPress(Buttons.LeftThumbstickDown); }
        }


        public bool MenuRight
        {
            get { return IsKeyPress(Keys.Right) || 
                IsButtonPress(Buttons.LeftThumbstickRight); }
        }

       
        public bool MenuLeft
        {
            get { return IsKeyPress(Keys.Left) ||
                 IsButtonPress(Buttons.LeftThumbstickLeft); }
        }
        public bool MenuLeftTrigger
        {
            get { return IsKeyPress(Keys.Z) || 
                IsButtonPress (Buttons.LeftTrigger); }
        }
        public bool MenuLeftShoulder
        {
            get { return IsKeyPress(Keys.Q) || 
                IsButtonPress(Buttons.LeftShoulder); }
        }
        /// <summary>
        /// Cycles the patient type: one step a press.
        /// </summary>
        public bool MenuRightShoulder
        {
            get { return IsNewKeyPress(Keys.E) ||
                IsNewButtonPress(Buttons.RightShoulder); }
        }

        /// <summary>
        /// Cycles the options of a selection screen, such as the game mode or location.
        /// </summary>
        public bool MenuToggle
        {
            get { return IsNewKeyPress(Keys.Tab) || IsNewButtonPress(Buttons.X); }
        }

        /// <summary>
        /// Leaves the game at once from the quit screens.
        /// </summary>
        public bool MenuBuyGame
        {
            get { return IsNewKeyPress(Keys.X) || IsNewButtonPress(Buttons.X); }
        }

        /// <summary>
        /// Turns the gameplay camera: -1 full left to 1 full right, from the right thumbstick,
        /// the triggers or the keys A and D.
        /// </summary>
        public float CameraTurn
        {
            get
            {
                GamePadState pad = CurrentGamePadStates[BackgroundScreen.PreferredControllerIndex];
                float turn = pad.ThumbSticks.Right.X + pad.Triggers.Right - pad.Triggers.Left;
                if (IsKeyPress(Keys.D)) turn += 1;
                if (IsKeyPress(Keys.A)) turn -= 1;
                return MathHelper.Clamp(turn, -1, 1);
            }
        }

        /// <summary>
        /// The grid cursor moves one tile a press.
        /// </summary>
        public bool ActionUp
        {
            get { return IsNewKeyPress(Keys.Up) || IsNewButtonPress(Buttons.LeftThumbstickUp); }
        }

        public bool ActionDown
        {
            get { return IsNewKeyPress(Keys.Down) || IsNewButtonPress(Buttons.LeftThumbstickDown); }
        }

        public bool ActionLeft
        {
            get { return IsNewKeyPress(Keys.Left) || IsNewButtonPress(Buttons.LeftThumbstickLeft); }
        }

        public bool ActionRight
        {
            get { return IsNewKeyPress(Keys.Right) || IsNewButtonPress(Buttons.LeftThumbstickRight); }
        }

        /// <summary>
        /// Checks for a "menu select" input action.
        /// </summary>
        public bool MenuSelect
        {
            get { return IsNewKeyPress(Keys.Space) || IsNewKeyPress(Keys.Enter) ||
                        IsNewButtonPress(Buttons.A); }
        }

        public bool GameStartSelect
        {
            get
            {
                 bool pressed = IsNewButtonPress (Buttons.Start) || IsNewButtonPress(Buttons.A);

                 BackgroundScreen.PreferredControllerIndex = WhoOwnsGameIndex;
                return pressed;
            }
        }



        /// <summary>
        /// Checks for a "menu continue" input action.
        /// </summary>
        public bool MenuContinue
        {
            get
            {
                return IsNewKeyPress(Keys.N) || IsNewButtonPress(Buttons.A);
            }
        }

        /// <summary>
        /// Checks for a Guide button request
        /// </summary>
        public bool GuideSelected
        {
            get
            {
                return IsNewKeyPress(Keys.Home) || IsNewButtonPress(Buttons.BigButton);
            }
        }

        /// <summary>
        /// Checks for a "menu back" input action.
        /// </summary>
        public bool MenuBack
        {
            get { 
                return IsNewKeyPress(Keys.Back) || IsNewButtonPress(Buttons.B);
            }
        }

        /// <summary>
        /// Checks for a "menu cancel" input action.
        /// </summary>
        public bool MenuCancel
        {
            get {
                return IsNewKeyPress(Keys.Escape) || 
                 IsNewButtonPress(Buttons.Back);
            }
        }

        /// <summary>
        /// Checks for a "menu quit" input action.
        /// Used for quit current game and return to main menu screen
        /// </summary>
        public bool MenuQuit
        {
            get
            {
                return IsNewKeyPress(Keys.End) || IsNewButtonPress (Buttons.Y);
            }
        }

        /// <summary>
        /// used to pause the game
        /// </summary>
        public bool PauseGame
        {
            get {
                return IsNewKeyPress(Keys.Escape) || IsNewButtonPress(Buttons.Back)  || 
                IsNewButtonPress(Buttons.Start);
                }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Reads the latest state of the keyboard and gamepad.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                CurrentKeyboardStates[i] = Keyboard.GetState();
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
                
            }
        }

        public bool IsNewKeyPress(Keys key)
        {
            for (int player = 0; player < MaxInputs; player++)
            {
                if (IsNewKeyPress(key, (PlayerIndex)player))
                {
                    return true;
                }
            }
            return false;
        }
        public bool IsKeyPress(Keys key)
        {
            for (int player = 0; player < MaxInputs; player++)
            {
                if (IsKeyPress(key, (PlayerIndex)WhoOwnsGameIndex))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Helper for checking if a key was newly pressed during this update
        /// by the given player.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex playerIndex)
        {

            return (CurrentKeyboardStates[(int)playerIndex].IsKeyDown(key) &&
                    LastKeyboardStates[(int)playerIndex].IsKeyUp(key));
        }

        public bool IsKeyPress(Keys key, PlayerIndex playerIndex)
        {

            return (CurrentKeyboardStates[WhoOwnsGameIndex].IsKeyDown(key));
        }

        public bool IsNewButtonPress(Buttons button)
        {
            for (int player = 0; player < MaxInputs; player++)
            {
                if (IsNewButtonPress(button, (PlayerIndex)player))
                {
                    return true;
                }
            }
            return false;
        }
        public bool IsButtonPress(Buttons button)
        {
            for (int player = 0; player < MaxInputs; player++)
            {
                if (IsButtonPress(button, (PlayerIndex)BackgroundScreen.PreferredControllerIndex))
                {
                    return true;
                }
            }
            return false;
        }
        public bool IsNewButtonPress(Buttons button, PlayerIndex playerIndex)
        {
            return (CurrentGamePadStates[(int)playerIndex].IsButtonDown(button)
                    && LastGamePadStates[(int)playerIndex].IsButtonUp(button));
        }

        public bool IsButtonPress(Buttons button, PlayerIndex playerIndex)
        {
            return (CurrentGamePadStates[(int)playerIndex].IsButtonDown(button));
        }


        public bool IsMenuSelect(PlayerIndex playerIndex)
        {
            return IsNewKeyPress(Keys.Space, playerIndex) ||
                   IsNewKeyPress(Keys.Enter, playerIndex) ||
                   IsNewButtonPress(Buttons.A, playerIndex);
        }



        /// <summary>
        /// Checks for a "menu continue" input action.
        /// </summary>
        public bool IsMenuContinue(PlayerIndex playerIndex)
        {
            return IsNewKeyPress(Keys.N,  playerIndex) ||
                   IsNewButtonPress(Buttons.A,playerIndex);
        }

        /// <summary>
        /// Checks for a "menu back" input action.
        /// </summary>
        public bool IsMenuBack( PlayerIndex playerIndex)
        {
            return IsNewKeyPress(Keys.Back, playerIndex) || IsNewButtonPress(Buttons.B, playerIndex);
        }


        /// <summary>
        /// Checks for a "menu cancel" input action.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex playerIndex)
        {
            return IsNewKeyPress(Keys.Escape,  playerIndex) ||
                  IsNewButtonPress(Buttons.Back, playerIndex);
        }
        
        /// <summary>
        /// Checks for a "menu quit" input action.
        /// </summary>
        public bool IsMenuQuit(PlayerIndex playerIndex)
        {
            return IsNewKeyPress(Keys.End, playerIndex) || IsNewButtonPress(Buttons.Y, playerIndex);
        }

        #endregion
    }
}
