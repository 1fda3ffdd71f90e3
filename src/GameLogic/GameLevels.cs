/*
 * Runs one level of the healing-pool game as an XNA component: the constructor creates every
 * patient, bystander and angel and registers them with Game.Components hidden and disabled,
 * LoadContents poses the bystanders, fetches the shared PoolArea service and resets the spirals
 * and per-type texts, and Update drives play each frame. Each frame Update reads input, ends the
 * level once every patient type is used up, then lets the shoulder button cycle the patient type
 * and the select button place a patient. A placement runs CheckManType (pick and consume a
 * patient), PoolArea.DecideHit, CheckAngelType (reveal the occupant and store it in
 * currentGridOccupant) and ComputePlayerScore, and that order must hold because each step reads
 * fields the one before it set. A delay of about two seconds after each select press blocks
 * repeated placements, and UnLoad removes the men and angels from Game.Components and must be
 * the last call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Seltano.HelperClasses;
using Seltano.Sounds;
namespace Seltano.GameLogic
{
    /// <summary>
    /// This is an abstract base class. 
    /// To actually use the class, please refer to Level1 which is a derivative of this base.
    /// </summary>
    public abstract class GameLevels : DrawableGameComponent
    {
                #region variables

        /// <summary>
        /// General Variables
        /// </summary>
        #region general variables
        public bool PlayerDone {
            // Reads the same flag Update sets when the level ends; the setter also lets callers
            // clear it for another run.
            get { return playerDone; }
            set { playerDone = value; }
        }
        /// <summary>
        /// Update calls Inputs.Update() before testing MenuRightShoulder and MenuSelect, so both
        /// buttons are read from the same frame's state.
        /// </summary>
        public InputState Inputs = new InputState();

        /// <summary>
        /// Sizes the arch angel array in the constructor, then counts down in CheckAngelType each
        /// time an ArchAngel_Main tile is uncovered.
        /// </summary>
        public int TotalArch_Angels = 3; // Number of Arch Angels available
        /// <summary>
        /// Sizes the Angels array in the constructor, then counts down as angels are revealed.
        /// </summary>
        public int Total_Angels = 21;    // Total number of regular angels on the map
        /// <summary>
        /// The five patient counters start at 5, matching the five-slot blocks of man; CheckManType
        /// uses each one both as the remaining count and to pick the next index, and the level ends
        /// once all five reach zero.
        /// </summary>
        public int Total_Leprous = 5;    // Total number of Leprous Patients available
        public int Total_Palsy = 5;      // Total number of Palsy Patients available
        public int Total_Blind = 5;      // Total number of Blind Patients available
        public int Total_Demoniac = 5;   // Total number of Demoniac Patients available
        public int Total_Minor = 5;      // Total number of Minor Patients available
        /// <summary>
        /// Counts down while isDelaying is set and goes back to playDelay once it reaches zero.
        /// </summary>
        internal float playDelayCount = playDelay; // A delay thread use to prevent instant selection of patients
        /// <summary>
        /// Seconds left before the level is forced to end when all patients are used but the last
        /// revealed angel has not yet become finally visible.
        /// </summary>
        private float gameOverCompensator = 5; // Genearal Failure Detection for game over type 1
        public float GamePlayDuration = 90; // Time (in seconds) given to the player to heal the patients
        #endregion

        #region visibles

        /// <summary>
        /// This array contains all the hidden men
        /// </summary>
        public Man2[] man = new Man2[25];
        /// <summary>
        /// This array contains all the bystander men
        /// </summary>
        public Man2[] manBystanders = new Man2[11];
        /// <summary>
        /// This references the current man selected
        /// </summary>
        internal Man2 currentMan;
        /// <summary>
        /// This is an enumerator type of man currently selected
        /// </summary>
        internal ManSelectionType currentEnumManType;
        /// <summary>
        /// This references the current man type
        /// </summary>
        public int CurrentManType; // This references the current man type
        /// <summary>
        /// This array contains all arch angels
        /// </summary>
        public Angel[] arch_Angels;
        /// <summary>
        /// This array contains all angels
        /// </summary>
        public Angel[] Angels;
        /// <summary>
        /// An array of matrices for the spiral effect
        /// </summary>
        public Matrix[] Spirals;
        /// <summary>
        /// An integer holding the count of how many arch angels were uncovered
        /// </summary>
        private int currentSpiral;
        /// <summary>
        /// A float representing the amount of rotation on the Y axis
        /// </summary>
        private float rotY;
        /// <summary>
        /// This shows the current Angel found
        /// </summary>
        internal Angel currentAngel;
        #endregion

        #region Scoring and behavior calculations
        /// <summary>
        /// An integer representing the player's total score
        /// </summary>
        public int PlayerScore = 0; // Player's Total Score
        /// <summary>
        /// Integer value containing the points of the last hit
        /// </summary>
        public int AwardedScore = 0; // Total points garnered
        /// <summary>
        /// This flags that the player has finished the level
        /// </summary>
        internal bool playerDone = false;
        /// <summary>
        /// This references the pool area
        /// </summary>
        internal PoolArea poolArea;
        /// <summary>
        /// This stores the latest grid which was evaluated
        /// </summary>
        internal Grid.HiddenOccupant currentGridOccupant;
        /// <summary>
        /// This references the last man in the list
        /// </summary>
        private int currentManNum;
        /// <summary>
        /// This references the last archAngel
        /// </summary>
        private int currentArchAngel;
        /// <summary>
        /// This references the last angel
        /// </summary>
        private int currentAngelNum;
        /// <summary>
        /// This triggers the delay of 2 seconds before action
        /// </summary>
        internal bool isDelaying = false;
        /// <summary>
        /// This triggers the warning messages for the player
        /// </summary>
        internal bool playWarningSound = false;
        /// <summary>
        /// This value trigger the animation of score on the infogaugebar
        /// </summary>
        internal bool AnimateScores = false;
        #endregion
        /// <summary>
        /// Vital Strings representing in game variables
        /// </summary>
        #region strings
        /// <summary>
        /// A string representing the game messages
        /// </summary>
        public string GameStatusMessage = "";
        /// <summary>
        /// A string representing the warning message
        /// </summary>
        public string WarningMessage = "";
        /// <summary>
        /// A string representing the summary message
        /// </summary>
        public string PatientsSummary = "";
        /// <summary>
        /// This strings stores warning messages
        /// </summary>
        internal string[] warningMessage = new string[5];
        #endregion
        /// <summary>
        /// Vital Vector3s representing in game variables
        /// </summary>
        #region vectors
        /// <summary>
        /// This vector represents the current hit location
        /// </summary>
        public Vector3 CurrentHitLocation = Vector3.Zero;
        #endregion


        #endregion

        /// <summary>
        /// Seconds that playDelayCount is reset to once a select delay has run its course.
        /// </summary>
        internal const int playDelay = 2;

        /// <summary>
        /// Builds every game object before any content is loaded and adds each to Game.Components
        /// so the framework updates it. The angel arrays are sized from TotalArch_Angels and
        /// Total_Angels as initialized, because field initializers run before this body; a derived
        /// class's constructor body runs after it and cannot resize them by changing those fields.
        /// </summary>
        public GameLevels(Game game)
          : base(game)
        {
            #region Initialize Men
            // Initialize and spawn the men
            for (int i = 0; i < man.Length; i++)
            {

                // Five consecutive slots per type: 0-4 Leprous (50), 5-9 Palsy (35), 10-14 Blind
                // (25), 15-19 Demoniac (20), 20-24 Minor (10). The index offsets in CheckManType
                // depend on exactly this layout, and the loop bound ends the last block at 24.
                if (i >= 0 && i < 5)
                    man[i] = new Man2(Game, ManType.Leprous, 50);
                if (i >= 5 && i < 10)
                    man[i] = new Man2(Game, ManType.Palsy, 35);
                if (i >= 10 && i < 15)
                    man[i] = new Man2(Game, ManType.Blind, 25);
                if (i >= 15 && i < 20)
                    man[i] = new Man2(Game, ManType.Demoniac, 20);
                if (i >= 20 && i <= 25)
                    man[i] = new Man2(Game, ManType.Minor, 10);

                // Patients stay hidden and disabled until Update places one on a tile and turns it
                // on.
                man[i].canDisappear = true;
                man[i].isVisible = false;
                man[i].Enabled = false;

                Game.Components.Add(man[i]);
            }
            // Initialize and spawn the men on the borders (Bystanders)
            for (int i = 0; i < 4; i++)
            {
                // Bystanders use the two-argument constructor and are left enabled; slots 0-3,
                // 4-5, 6-7 and 8-10 fill all 11 entries, and LoadContents then poses each one.
                manBystanders[i] = new Man2(Game, ManType.Leprous);

                Game.Components.Add(manBystanders[i]);
            }
            for (int i = 4; i < 6; i++)
            {
                manBystanders[i] = new Man2(Game, ManType.Palsy);

                Game.Components.Add(manBystanders[i]);
            }
            for (int i = 6; i < 8; i++)
            {
                manBystanders[i] = new Man2(Game, ManType.Blind);

                Game.Components.Add(manBystanders[i]);
            }
            // The inclusive bound makes this the last block: 8, 9 and 10, the final index of the
            // 11-slot array.
            for (int i = 8; i <= 10; i++)
            {
                manBystanders[i] = new Man2(Game, ManType.Demoniac);

                Game.Components.Add(manBystanders[i]);
            }

            #endregion
            #region Initialize Arch Angels

            // Arch angels start disabled and invisible; CheckAngelType enables one when an
            // ArchAngel_Main tile is hit.
            arch_Angels = new Angel[TotalArch_Angels];
            for (int i = 0; i < arch_Angels.Length; i++)
            {
                arch_Angels[i] = new Angel(Game, AngelType.Arch_Angel, 3);
                arch_Angels[i].Enabled = false;
                arch_Angels[i].Visible = false;
                Game.Components.Add(arch_Angels[i]);
            }

            #endregion
            #region Angels
            // Regular angels start hidden the same way and are handed out in index order through
            // currentAngelNum.
            Angels = new Angel[Total_Angels];
            for (int i = 0; i < Angels.Length; i++)
            {
                Angels[i] = new Angel(Game, AngelType.Angel, 1);
                Angels[i].Enabled = false;
                Angels[i].Visible = false;
                Game.Components.Add(Angels[i]);
            }
            #endregion
        }

        #region LoadContents
        /// <summary>
        ///  Please see SeltanoGame.LoadContent for more information
        /// </summary>
        public virtual void LoadContents()
        {
            #region Initialize the bystanders

            // This section initializes the 11 bystanders
            manBystanders[0].SetAnimation(Man2.PlayerAnimations.Idle04, 0.2f, true, false);
            // Bystanders are set around the edges at y 0.103, about 20 units from the origin along
            // one axis, each with its own idle animation.
            manBystanders[0].Locate(new Vector3(-20.0f, 0.103f, 0.0f), 90.0f, 0.75f);
            // canMove is cleared so the bystander stays where Locate put it.
            manBystanders[0].canMove = false;

            manBystanders[1].SetAnimation(Man2.PlayerAnimations.Idle02, 1.0f, true, false);
            manBystanders[1].Locate(new Vector3(30.0f, 0.103f, -20.0f), 0.0f, 0.75f);
            manBystanders[1].canMove = false;

            manBystanders[2].SetAnimation(Man2.PlayerAnimations.Discussing02, 0.5f, true, false);
            manBystanders[2].Locate(new Vector3(0.0f, 0.103f, -20.0f), 0.0f, 0.74f);
            manBystanders[2].canMove = false;

            manBystanders[3].SetAnimation(Man2.PlayerAnimations.Idle06, 0.3f, true, false);
            manBystanders[3].Locate(new Vector3(0.0f, 0.103f, 20.0f), 180.0f, 0.75f);
            manBystanders[3].canMove = false;

            // Indices are configured out of order, but each of 0-10 is set exactly once, so all 11
            // constructed bystanders get a pose.
            manBystanders[5].SetAnimation(Man2.PlayerAnimations.Idle04, 0.5f, true, false);
            manBystanders[5].Locate(new Vector3(-2.0f, 0.103f, -20.0f), 0.0f, 0.59f);
            manBystanders[5].canMove = false;

            manBystanders[7].SetAnimation(Man2.PlayerAnimations.Idle02, 0.4f, true, false);
            manBystanders[7].Locate(new Vector3(2.0f, 0.103f, 20.0f), 180.0f, 0.69f);
            manBystanders[7].canMove = false;

            manBystanders[9].SetAnimation(Man2.PlayerAnimations.Clap01, 1.5f, true, false);
            manBystanders[9].Locate(new Vector3(-20.0f, 0.103f, -2.0f), 90.0f, 0.75f);
            manBystanders[9].canMove = false;

            manBystanders[6].SetAnimation(Man2.PlayerAnimations.Discussing01, 0.7f, true, false);
            manBystanders[6].Locate(new Vector3(2.0f, 0.103f, -20.0f), 0.0f, 0.65f);
            manBystanders[6].canMove = false;

            manBystanders[8].SetAnimation(Man2.PlayerAnimations.Idle06, 0.35f, true, false);
            manBystanders[8].Locate(new Vector3(-4.0f, 0.103f, -20.0f), 0.0f, 0.75f);
            manBystanders[8].canMove = false;

            manBystanders[10].SetAnimation(Man2.PlayerAnimations.Idle02, 0.35f, true, false);
            manBystanders[10].Locate(new Vector3(4.0f, 0.103f, -20.0f), 0.0f, 0.65f);
            manBystanders[10].canMove = false;

            // Index 4 is the only kneeling bystander, set apart at x 18.
            manBystanders[4].SetAnimation(Man2.PlayerAnimations.Kneeling01, 0.2f, true, false);
            manBystanders[4].Locate(new Vector3(18.0f, 0.103f, 4.0f), -90.0f, 0.7f);
            manBystanders[4].canMove = false;

            #endregion
            #region PoolArea
            // Load the pool Area
            poolArea = Game.Services.GetService(typeof(PoolArea)) as PoolArea;
            #endregion
            #region Spirals
            // Initialize the spirals
            Spirals = new Matrix[6]; // 2 spirals each arch angels
            // All six spiral matrices are parked 500 units below the scene, so none shows until
            // CheckAngelType moves one to a hit location; calling LoadContents again parks them
            // again.
            for (int i = 0; i < Spirals.Length; i++)
            {
                Spirals[i] = Matrix.Identity * Matrix.CreateTranslation(0f, -500f, 0f);
            }
            #endregion
            #region Warning Messages

            // The five texts follow ManSelectionType order, so CurrentManType indexes the one for
            // the selected type; the blanks written by the loop are overwritten straight after.
            for (int i = 0; i < warningMessage.Length; i++)
            {
                warningMessage[i] = "";
            }
            warningMessage[0] = "50 points each";
            warningMessage[1] = "35 points each";
            warningMessage[2] = "25 points each";
            warningMessage[3] = "20 points each";
            warningMessage[4] = "10 points each";
            #endregion
        }
        #endregion
        #region Initialize and Unload

        /// <summary>
        /// Adds nothing; the objects are built in the constructor and posed by LoadContents, which
        /// is called separately.
        /// </summary>
        public override void Initialize()
        {
            

            base.Initialize();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// Removes each hidden patient and bystander, together with its star, and each arch angel and
        /// angel from Game.Components, lets each release its resources, then nulls the arrays. DrawMen
        /// and any other code that indexes these arrays must not run afterwards.
        /// </summary>
        public virtual void UnLoad()
        {
            #region Unload the hidden men
            for (int i = 0; i < man.Length; i++)
            {
                Game.Components.Remove(man[i]);
                Game.Components.Remove(man[i].star);
                man[i].UnLoad();
            }
            man = null;
            #endregion
            #region Unload the bystanders
            for (int i = 0; i < manBystanders.Length; i++)
            {
                Game.Components.Remove(manBystanders[i]);
                Game.Components.Remove(manBystanders[i].star);
                manBystanders[i].UnLoad();
            }
            manBystanders = null;
            #endregion
            #region Unload arch angels
            for (int i = 0; i < arch_Angels.Length; i++)
            {
                Game.Components.Remove(arch_Angels[i]);
                arch_Angels[i].UnLoad();
            }
            arch_Angels = null; 
            #endregion
            #region Unload angels
            for (int i = 0; i < Angels.Length; i++)
            {
                Game.Components.Remove(Angels[i]);
                Angels[i].UnLoad();
            }
            Angels = null;
            #endregion
        }
        #endregion

        #region Update and Player Evaluation
        /// <summary>
        /// Runs one frame in a fixed order: read input, end the level if all patients are used,
        /// update the pool, cycle the patient type, handle placement, advance the select delay,
        /// then refresh the summary and warning text.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Establish elapsed time obj
            float timeDelta = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Cleared first so it is true only in the frame in which a hit scored.
            AnimateScores = false;
            #region Updating the keys

            // Updates the player inputs for a better use
            Inputs.Update();

            #endregion
            #region Stop-game Operation

            // First, check if all the men have been consumed and chosen
            // If so, check for the occurence of an angel. If angel is finally visible, stop.
            // if not, wait for 5 seconds before stopping
            if (Total_Leprous <= 0 && Total_Palsy <= 0 && Total_Blind <= 0 && Total_Demoniac <= 0 && Total_Minor <= 0)
            {
                // No angel was uncovered at all
                if (currentAngel == null)
                {
                    // Nothing was ever revealed, so there is no angel to wait for and the level
                    // ends at once.
                    playerDone = true;
                    // Music is stopped and Sound.Update applied before the finish cues play, then
                    // the category is resumed; all three ending branches use this same sequence.
                    Sound.StopCategory("Music");
                    Sound.Update();
                    Sound.Play("ride-all-day");
                    Sound.Play("applause-2");
                    Sound.ResumeCategory("Music");
                    Sound.Update();
                    // Stop the Game
                    Enabled = false;
                    // With Enabled false the framework no longer calls Update on this component,
                    // and return skips the rest of this frame.
                    return;
                }
                else if (currentAngel.IsFinallyVisible)
                {
                    // Change status detection to finished mode
                    playerDone = true;
                    // Stop the music
                    Sound.StopCategory("Music");
                    Sound.Update();
                    // Start playing finishing level sound
                    Sound.Play("ride-all-day");
                    Sound.Play("applause-2");
                    Sound.ResumeCategory("Music");
                    Sound.Update();
                    // Stop the Game
                    Enabled = false;
                    return;
                }
                else if (gameOverCompensator <= 0)
                {
                    // The last revealed angel did not finish appearing within the five seconds of
                    // gameOverCompensator, so the level ends anyway.
                    playerDone = true;
                    // Stop the music
                    Sound.StopCategory("Music");
                    Sound.Update();
                    // Start playing finishing level sound
                    Sound.Play("ride-all-day");
                    Sound.Play("applause-2");
                    Sound.ResumeCategory("Music");
                    Sound.Update();
                    // Stop the Game
                    Enabled = false;
                    return;
                }
                else
                {
                    // Counts down only while every patient is used and the last angel is still
                    // appearing; at 60 frames per second it reaches zero after about 300 frames.
                    gameOverCompensator -= timeDelta;
                }
            } 
            #endregion
            #region Update the pool area

            // The pool is updated before the select input is handled, so placement below works
            // with this frame's pool state.
            UpdatePoolArea(gameTime);
            #endregion
            #region Select man
            // If the player presses the shift button.
            // Please be reminded that there is a limit to the number of men in each option
            // If the limit has been met, let the player choose another man
            if (Inputs.MenuRightShoulder)
            {
                // Cycles through 0-4 and wraps: from Minor (4), 4 + 1 = 5 and 5 % 5 = 0 selects
                // Leprosy. The cast keeps the enum in step with the integer that indexes
                // warningMessage.
                CurrentManType++;
                CurrentManType %= 5;

                currentEnumManType = (ManSelectionType)CurrentManType;

                Sound.Play("MenuShift");
            }
            #endregion
            #region Select pond position to place the man
            // If the player presses the Select Button
            // Evaluate values such as total amount of men, total amount of engels etc.
            if (Inputs.MenuSelect && !isDelaying)
            {
                // poolArea is fetched from the game's services in LoadContents, so a PoolArea must
                // be registered before LoadContents runs, or this call fails on null.
                if (poolArea.CanPlace())
                {
                    // if the value evaluates to true,
                    // the player must place a man, else
                    // return a message to the player as to why he can't select again
                    if (CheckManType(currentEnumManType))
                    {
                        // try to find a free index which is not currently animting with
                        // an angel or an arch angel and place the man there
                        poolArea.DecideHit();
                        #region AfterHitMoves

                        // CheckManType has already consumed the patient, so a miss uses it up too.
                        // On a hit CheckAngelType must run before ComputePlayerScore, since it
                        // sets currentGridOccupant, which the score reads together with the
                        // currentMan chosen by CheckManType.
                        if (poolArea.IsSuccessHit)
                        {
                            // Change animation to smile
                            man[currentManNum].SetAnimation(Man2.PlayerAnimations.Happy02, 1.0f, true, false);
                            // Returns the revealed angel or null; the end-of-level check later
                            // waits on this angel's IsFinallyVisible.
                            currentAngel = CheckAngelType(poolArea.GetCurrentGrid());
                            ComputePlayerScore(currentMan, currentGridOccupant);
                            AnimateScores = true;
                            Sound.Play("laugh_2");

                        }
                        else
                        {
                            // Change animation to disappointed
                            man[currentManNum].SetAnimation(Man2.PlayerAnimations.Disappointed01, 0.9f, true, false);
                            // A miss only changes the animation and plays sounds; the score and
                            // the angels are untouched.
                            Sound.Play("Wipped");
                            Sound.Play("Disappointed");
                            Sound.Play("ahh");

                        }
                        // Hit or miss, the chosen patient goes to the pool's highlight position
                        // with the tile's PreferredAngle and is made visible, enabled and
                        // stationary.
                        man[currentManNum].Locate(poolArea.GetHighLightPosition(), poolArea.GetCurrentGrid().PreferredAngle, 0.75f);
                        man[currentManNum].isVisible = true;
                        man[currentManNum].Enabled = true;
                        man[currentManNum].canMove = false;
                        // The last line of Update sets WarningMessage from warningMessage every
                        // frame, so this clear lasts only until then.
                        WarningMessage = "";
                        #endregion
                    }
                    else // Return a warning message
                    {
                        // The chosen type is used up: the pool plays its sounds and this type's
                        // points text is replaced, so the prompt shows whenever this type is
                        // selected.
                        poolArea.PlayInvalidSelectSound = true;
                        poolArea.PlayPoolSelectSound = true;
                        warningMessage[CurrentManType] = "Choose another patient!";
                    }
                }
                // Set even when CanPlace refused or the type was used up, so every select press
                // starts the delay.
                isDelaying = true;
            }
            #endregion
            #region Update the delay

            // The countdown starts in the same frame as the press; the frame after it falls to
            // zero or below clears isDelaying and restores playDelay. At 60 frames per second, 2
            // seconds is 120 frames, so select opens again on about the 121st.
            if (playDelayCount > 0 && isDelaying)
                playDelayCount -= timeDelta;

            else if (playDelayCount <= 0 && isDelaying)
            {
                isDelaying = false;
                // Restoring the count here readies the full delay for the next press.
                playDelayCount = playDelay;
            }

            #endregion

            // This function collect the disaply data to display after
            CollectManSummary(currentEnumManType);
            
            // refresh warning message
            WarningMessage = warningMessage[CurrentManType];

            base.Update(gameTime);
        }
        private void UpdatePoolArea(GameTime gameTime)
        {
            poolArea.Update(gameTime);
        }
        /// <summary>
        /// This function compuates and award the player accordingly
        /// </summary>
        private void ComputePlayerScore(Man2 patient, Grid.HiddenOccupant currentGridOccupant)
        {
            // Maps the revealed occupant to a multiplier: None 0, Angel 1, ArchAngel_Part 2,
            // ArchAngel_Main 3; any other value scores 0.
            int multiplier = 0;
            switch (currentGridOccupant) // Try to determine the score multiplier
            {
                case Grid.HiddenOccupant.None:
                    multiplier = 0;
                    break;
                case Grid.HiddenOccupant.Angel:
                    multiplier = 1;
                    break;
                case Grid.HiddenOccupant.ArchAngel_Part:
                    multiplier = 2;
                    break;
                case Grid.HiddenOccupant.ArchAngel_Main:
                    multiplier = 3;
                    break;
                default:
                    multiplier = 0;
                    break;
            }

            // The patient's PointsAwardable times the multiplier, so a patient worth 50 on an
            // ArchAngel_Main tile gives 150 and any patient on an empty tile gives 0; AwardedScore
            // holds just this hit while PlayerScore keeps the total.
            AwardedScore = patient.PointsAwardable * multiplier;
            PlayerScore += AwardedScore;
        }
        /// <summary>
        /// This function evaluates the type of man selected from the lists managed by the class.
        /// </summary>
        /// <param name="manType">Takes in the type of man selected during the game, then return the child
        /// which is referenced by the list</param>
        /// <returns>False if the list of a gievn type selected has exhuasted. True Otherwise</returns>
        private bool CheckManType(ManSelectionType manType)
        {
            // On success it consumes one patient of the type and sets both currentManNum and
            // currentMan; on false it changes nothing.
            switch (manType)
            {
                // The index is the block start minus one plus the remaining count, so patients are
                // taken from the top of each block down: with 5 Leprous left the index is -1 + 5 =
                // 4, then 3, down to 0 for the last one.
                case ManSelectionType.Leprosy:
                    // First check if the list of leprous patients has been exhausted, return a warning to the user
                    if (Total_Leprous > 0)
                    {
                        // fetch the zero index
                        currentManNum = -1 + Total_Leprous;
                        // decrement the values
                        Total_Leprous--;
                        // return the value to the actual man of the row, use the index to find it
                        currentMan = man[currentManNum];
                    }
                    else
                    {
                        // stop the update process and return to caller; send warning message
                        return false;
                    }
                    break;

                case ManSelectionType.Palsy:
                    // Palsy occupies 5-9: with 5 left the index is 4 + 5 = 9, and the last one
                    // used is 4 + 1 = 5.
                    if (Total_Palsy > 0)
                    {
                        // fetch the zero index
                        currentManNum = 4 + Total_Palsy;
                        // decrement the values
                        Total_Palsy--;
                        // return the value to the actual man of the row, use the index to find it
                        currentMan = man[currentManNum];
                    }
                    else
                    {
                        // stop the update process and return to caller; send warning message
                        return false;
                    }
                    break;

                case ManSelectionType.Blind:
                    // Blind occupies 10-14: 9 + 5 = 14 first, 9 + 1 = 10 last.
                    if (Total_Blind > 0)
                    {
                        // fetch the zero index
                        currentManNum = 9 + Total_Blind;
                        // decrement the values
                        Total_Blind--;
                        // return the value to the actual man of the row, use the index to find it
                        currentMan = man[currentManNum];
                    }
                    else
                    {
                        // stop the update process and return to caller; send warning message
                        return false;
                    }
                    break;

                case ManSelectionType.Demoniac:
                    // Demoniac occupies 15-19: 14 + 5 = 19 first, 14 + 1 = 15 last.
                    if (Total_Demoniac > 0)
                    {
                        // fetch the zero index
                        currentManNum = 14 + Total_Demoniac;
                        // decrement the values
                        Total_Demoniac--;
                        // return the value to the actual man of the row, use the index to find it
                        currentMan = man[currentManNum];
                    }
                    else
                    {
                        // stop the update process and return to caller; send warning message
                        return false;
                    }
                    break;

                case ManSelectionType.Minor:
                    // Minor occupies 20-24: 19 + 5 = 24 first, 19 + 1 = 20 last.
                    if (Total_Minor > 0)
                    {
                        // fetch the zero index
                        currentManNum = 19 + Total_Minor;
                        // decrement the values
                        Total_Minor--;
                        // return the value to the actual man of the row, use the index to find it
                        currentMan = man[currentManNum];
                    }
                    else
                    {
                        // stop the update process and return to caller; send warning message
                        return false;
                    }
                    break;

                // Not reached through Update, since CurrentManType stays within 0-4; it returns
                // true with currentMan null and currentManNum unchanged.
                default:
                    currentMan = null;
                    break;
            }
            return true;
        }
        /// <summary>
        /// This function refreshes the display to show the current number of men
        /// </summary>
        /// <param name="manType">Takes the current type</param>
        private void CollectManSummary(ManSelectionType manType)
        {
            // Builds the line for the selected type, for example Palsy> 3 after two Palsy patients
            // have been used.
            switch (manType)
            {
                case ManSelectionType.Leprosy:
                    PatientsSummary = "Leprosy> " + Total_Leprous.ToString();
                    break;

                case ManSelectionType.Palsy:
                    PatientsSummary = "Palsy> " + Total_Palsy.ToString();
                    break;

                case ManSelectionType.Blind:
                    PatientsSummary = "Blind> " + Total_Blind.ToString();
                    break;

                case ManSelectionType.Demoniac:
                    PatientsSummary = "Demoniac> " + Total_Demoniac.ToString();
                    break;

                case ManSelectionType.Minor:
                    PatientsSummary = "Minor> " + Total_Minor.ToString();
                    break;

                default:
                    PatientsSummary = "Error! Stray code here!";
                    break;
            }
        }
        /// <summary>
        /// This function evaluates the angel being analayzed.
        /// </summary>
        /// <param name="currentGrid">Takes in the grid object from PoolArea</param>
        /// <returns>Angel object. null if occupant is none</returns>
        private Angel CheckAngelType(Grid currentGrid)
        {
            // Compute the current hit location to evaluate and place angel properly
            CurrentHitLocation = poolArea.GetHighLightPosition();
            // Keeps both indices inside the constructor's arrays: at most 2 for the three arch
            // angels and 20 for the 21 angels, so once they run out the last entry is relocated
            // and reused.
            if (currentArchAngel >= 2)
                currentArchAngel = 2;

            if (currentAngelNum >= 20)
                currentAngelNum = 20;
            // Each case records on the placed patient whether an arch angel healed it, then
            // reveals or records the occupant at the hit location raised by 1 on Y.
            switch (currentGrid.Grid_Occupant)
            {
                // Man is without any spirit
                case Grid.HiddenOccupant.None:
                    // Empty tile: currentAngel becomes null, so the end-of-level check can finish
                    // without waiting on an angel.
                    man[currentManNum].isArchAngelHealed = false;
                    man[currentManNum].archAngelIndex = 0;
                    currentAngel = null;
                    currentGridOccupant = Grid.HiddenOccupant.None;
                    break;

                // Man is healed by an Angel
                case Grid.HiddenOccupant.Angel:
                    man[currentManNum].isArchAngelHealed = false;
                    // The next unused angel is posed at the hit point with the tile's
                    // PreferredAngle, enabled, shown and linked to the healed patient; then the
                    // index advances and Total_Angels counts down.
                    currentAngel = Angels[currentAngelNum];
                    Angels[currentAngelNum].SetAnimation(Angel.Animations.Idle, 0.35f, true, false);
                    Angels[currentAngelNum].Locate(CurrentHitLocation + new Vector3(0, 1, 0), currentGrid.PreferredAngle, 0.7f);
                    Angels[currentAngelNum].Enabled = true;
                    Angels[currentAngelNum].isVisible = true;
                    Angels[currentAngelNum].manHealed = man[currentManNum];
                    currentAngelNum++;
                    Total_Angels--;
                    break;

                // Man is touched by an Arch angel index 1
                case Grid.HiddenOccupant.ArchAngel_Part:
                    // A part tile shows no angel model: it takes the current arch angel as
                    // currentAngel, gives the patient archAngelIndex 0 and moves the next spiral
                    // matrix to the hit point. currentArchAngel is not advanced here, so the part
                    // tiles hit before a main tile share that arch angel.
                    man[currentManNum].isArchAngelHealed = true;
                    man[currentManNum].archAngelIndex = 0;
                    currentAngel = arch_Angels[currentArchAngel];
                    Spirals[currentSpiral] = Matrix.Identity * Matrix.CreateTranslation(CurrentHitLocation + new Vector3(0, 1, 0));
                    currentSpiral++;

                    break;
                // Man is touched by an Arch angel index 0
                case Grid.HiddenOccupant.ArchAngel_Main:

                    // A main tile reveals the current arch angel with the Flap animation, links it
                    // to the patient with archAngelIndex 1, advances currentArchAngel to at most 2
                    // and counts down TotalArch_Angels.
                    man[currentManNum].isArchAngelHealed = true;
                    man[currentManNum].archAngelIndex = 1;
                    currentAngel = arch_Angels[currentArchAngel];
                    arch_Angels[currentArchAngel].SetAnimation(Angel.Animations.Flap, 0.75f, true, false);
                    arch_Angels[currentArchAngel].Locate(CurrentHitLocation + new Vector3(0, 1, 0), currentGrid.PreferredAngle, 1f);
                    arch_Angels[currentArchAngel].Enabled = true;
                    arch_Angels[currentArchAngel].isVisible = true;
                    arch_Angels[currentArchAngel].manHealed = man[currentManNum];
                    // Prevent axis overflow
                    if (currentArchAngel <= 1)
                        currentArchAngel++;
                    TotalArch_Angels--;
                    break;

                default:
                    man[currentManNum].isArchAngelHealed = false;
                    man[currentManNum].archAngelIndex = 0;
                    currentAngel = null;
                    currentGridOccupant = Grid.HiddenOccupant.None;
                    break;
            }

            // Clamped again after the increments so the next call also starts inside the arrays.
            if (currentArchAngel >= 2)
                currentArchAngel = 2;

            // After this the field read by ComputePlayerScore is set from the grid's occupant,
            // replacing the None written by the fallback branch.
            if (currentAngelNum >= 20)
                currentAngelNum = 20;

            // Place the current grid occupant to a field
            currentGridOccupant = currentGrid.Grid_Occupant;
            // To be valid, return the Angel object.
            return currentAngel;
        }
        /// <summary>
        /// This function checks current man count bounds and advances to the next man if possible.
        /// </summary>
        /// <returns>True if the next man exists, false otherwise</returns>
        private bool CheckManCountBounds()
        {
            if (currentManNum + 1 < man.Length)
            {
                currentManNum++;
                return true;
            }
            else return false;
        }
        #endregion
        
        #region Drawing
        /// <summary>
        /// This function draws the men and the angels
        /// </summary>
        #region DrawingMen
        public virtual void DrawMen(GameTime time)
        {
            #region Draw man visibles
            // Every entry is passed to DrawMan or DrawAngel every frame, placed or not, in the
            // order hidden patients, bystanders, arch angels, angels; call it only after
            // LoadContents and before UnLoad.
            for (int i = 0; i < man.Length; i++)
            {
                man[i].DrawMan(time);
            }
            #endregion
            #region Draw his bystanders
            for (int i = 0; i < manBystanders.Length; i++)
            {
                manBystanders[i].DrawMan(time);
            }
            #endregion
            #region Draw Arch Angels
            for (int i = 0; i < arch_Angels.Length; i++)
            {
                arch_Angels[i].DrawAngel(time);
            }
            #endregion
            #region Draw Angels
            for (int i = 0; i < Angels.Length; i++)
            {
                Angels[i].DrawAngel(time);
            }
            #endregion
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            

            base.Dispose(disposing);
        }

        #region Enumerators
        /// <summary>
        /// List of enumnerators representing the man in use
        /// </summary>
        internal enum ManSelectionType { Leprosy, Palsy, Blind, Demoniac, Minor }; 
        #endregion
        #endregion
    }
}
