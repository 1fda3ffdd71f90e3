/*
 * Runs a 10 by 10 guessing board: the constructor lays out 100 grid cells, hides three three-cell
 * groups and 21 single occupants on random free cells, and loads the selection icon. Each Update
 * reads input and turns presses into row and column steps according to the camera angle of the
 * active pool. It then refreshes which cell shows a highlighted texture and plays at most one
 * select or invalid sound. CanPlace and DecideHit act on the cell at selectedRow and selectedCol,
 * and the flags they set are consumed by the next Update. DrawArea draws a blinking icon over the
 * selected cell and a tile for every cell through one shared Map, using textures that LoadContents
 * must load first; UnLoad ends the board's use.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Seltano.GameBase;
using Seltano.HelperClasses;


using Seltano.Sounds;


namespace Seltano.GameLogic
{
    /// <summary>
    /// Per-frame work happens in the Update override, while drawing goes through DrawArea with view
    /// and projection matrices supplied by the caller rather than through a Draw override.
    /// </summary>
    public class PoolArea : DrawableGameComponent
    {
        /// <summary>
        /// Static, so every instance draws its occupant positions from one shared sequence.
        /// </summary>
        private static Random random = new Random();

        ///store index at row col[0][0] 
        private int[,] RowCols;
        /// <summary>
        /// 100 cells stored row-major, so the cell at RowCols[r, c] is grids[r * 10 + c]; each
        /// cell's Index equals its array position, which the highlight pass in Update relies on.
        /// </summary>
        public Grid[] grids;

        Matrix IconPosition = Matrix.Identity;
        int gridCount = 93;
        /// <summary>
        /// The selection starts at row 9, column 3, which is cell RowCols[9, 3] = 93.
        /// </summary>
        int selectedRow = 9, selectedCol = 3;

        /// <summary>
        /// One Map instance draws every cell; DrawArea reconfigures it before each tile.
        /// </summary>
        private Map map;

        Model SelectionIcon;
        Effect SelectionIconEffect;
        Texture2D SelectionIconTexture;

        /// <summary>
        /// Six tile textures, loaded by LoadContents and picked per cell by ChooseHighLightType.
        /// </summary>
        Texture2D mapTexture_Grid;
        Texture2D mapTexture_Highlight;
        Texture2D mapTexture_FailedHit;
        Texture2D mapTexture_SuccessfullHit;
        Texture2D mapTexture_FailedHit_Highlight;
        Texture2D mapTexture_SuccessfullHit_Highlight;
        /// <summary>
        /// Starts equal to the initial selection (93), so the first highlight pass copies the
        /// selected cell onto itself and leaves no other cell marked.
        /// </summary>
        int prevSelectedGridIndex = 93;

        /// <summary>
        /// Set on every navigation press and by CanPlace; Update clears it once it has played one
        /// sound.
        /// </summary>
        public bool PlayPoolSelectSound;
        /// <summary>
        /// When it is set together with PlayPoolSelectSound, Update plays the invalid sound instead
        /// of the select sound and clears this flag.
        /// </summary>
        public bool PlayInvalidSelectSound;
        /// <summary>
        /// Result of the last DecideHit: false only when the selected cell had no hidden occupant.
        /// </summary>
        public bool IsSuccessHit;

        /// <summary>
        /// When true, the next Update reruns the highlight pass; it starts true so the initial
        /// selection is highlighted on the first frame.
        /// </summary>
        public bool isPlayerNavigating = true;
        /// <summary>
        /// DrawArea draws nothing while this is false.
        /// </summary>
        public bool isVisible = true;
        /// <summary>
        /// Seltano04 makes Update read the camera angle from GameWorld.PoolWater4 instead of
        /// GameWorld.PoolWater.
        /// </summary>
        public SeltanoPoolType poolType;

        /// <summary>
        /// After the constructor this is always 21, because the single-occupant loop retries until
        /// 21 cells are filled.
        /// </summary>
        public int TotalAngels = 0;
        /// <summary>
        /// After the constructor this is always 3: two horizontal groups and one vertical group.
        /// </summary>
        public int TotalArchAngels = 0;

        /// <summary>
        /// Seconds left in the icon blink cycle; Update counts it down and DrawArea shows the icon
        /// above 0.5 and resets it to 1.0 once it reaches zero. The first cycle therefore shows the
        /// icon for 1.5 s, later cycles for 0.5 s, each followed by 0.5 s hidden.
        /// </summary>
        private float SelectionIconBlinkDelay = 2.0f;

        /// <summary>
        /// Polled once at the start of each Update, before its Action flags are read.
        /// </summary>
        InputState Inputs = new InputState();

        /// <summary>
        /// Builds the board, assigns edge angles, scatters the hidden occupants and loads the icon
        /// model, so the game's content manager must already be usable here.
        /// </summary>
        public PoolArea(Game game)
            : base(game)
        {
            RowCols = new int[10, 10];

            grids = new Grid[100];

            //In logic, row is actually the column....
            //because the columns go horizontally from left to right
            //and rows go vertically top to bottom

            //so in following loops, treat store value of x in row and z in col

            float startX = -12.6f;
            // Cells are 2.8 apart, so across ten steps X runs from -12.6 to 12.6 and Z from -12.85
            // to 12.35.
            float startZ = -12.85f;
            int gridIndex = 0;
            for (int x = 0; x < 10; x++)
            {
                for (int z = 0; z < 10; z++)
                {
                    Grid.GridBox box = new Grid.GridBox(startX, startZ, 2.8f, -1.1f);


                    grids[gridIndex] = new Grid(box);

                    grids[gridIndex].Index = gridIndex;

                    // Example: x = 2, z = 5 gives gridIndex 25, so RowCols[r, c] always holds r *
                    // 10 + c.
                    RowCols[x, z] = gridIndex;

                    startX += 2.8f;
                    gridIndex++;
                }

                // X resets at the end of each outer pass and Z steps by one cell, so the inner
                // index z moves along X and the outer index x moves along Z.
                startX = -12.6f;
                startZ += 2.8f;
            }

            // Cell 34, which is RowCols[3, 4], is the only cell given this flag here.
            grids[34].IsGridUsed = true;


            // Registering the Map with Components lets the game run it as a component as well;
            // UnLoad removes it again.
            map = new Map(base.Game);
            base.Game.Components.Add(map);


            // Default angle 0 for cells 0 to 98; cell 99 gets its value from the last loop below.
            for (int i = 0; i < 99; i++)
            {
                grids[i].PreferredAngle = 0;
            }

            // Cells 10, 20, ..., 80: the first column without its two corner cells.
            for (int i = 10; i < 90; i += 10)
            {
                grids[i].PreferredAngle = 90;
            }

            // Cells 19, 29, ..., 89: the last column without its two corner cells.
            for (int i = 19; i < 99; i += 10)
            {
                grids[i].PreferredAngle = -90;
            }

            // The whole last row, corners included, so 90 and 99 end at 180 while corners 0 and 9
            // keep 0.
            for (int i = 90; i < 100; i++)
            {
                grids[i].PreferredAngle = 180;
            }


            // Places two horizontal three-cell groups. Each rejected try decrements placed, so the
            // same attempt repeats with a fresh random cell until both groups are placed.
            for (int placed = 0; placed < 2; placed++)
            {
                // Any cell 0 to 99 can come up; the checks below reject unusable ones.
                int index = PoolArea.RandomGridNumber();

                if (grids[index].Grid_Occupant == Grid.HiddenOccupant.None)
                    if (index != 9 && index != 90 && index != 0 && index != 99)
                    {
                        // Angle 0 or 180 covers the first and last rows and all inner cells;
                        // first- and last-column cells 10 to 89 are rejected here and are left for
                        // the vertical group below.
                        if (grids[index].PreferredAngle == 0 || grids[index].PreferredAngle == 180)
                        {
                            // Besides the centre only these two neighbours are checked, so groups
                            // may touch but never share a cell.
                            if (grids[index - 1].Grid_Occupant == Grid.HiddenOccupant.None && grids[index + 1].Grid_Occupant == Grid.HiddenOccupant.None)
                            {
                                grids[index].Grid_Occupant = Grid.HiddenOccupant.ArchAngel_Main;
                                grids[index - 1].Grid_Occupant = Grid.HiddenOccupant.ArchAngel_Part;
                                grids[index + 1].Grid_Occupant = Grid.HiddenOccupant.ArchAngel_Part;

                                TotalArchAngels++;
                            }
                            else
                            {
                                placed--;
                            }
                        }
                        else
                        {
                            placed--;
                        }
                    }
                    else
                    {
                        placed--;
                    }
                else
                {
                    placed--;
                }


            }


            // Places one vertical group centred on a first- or last-column cell (angle 90 or -90),
            // e.g. 40 gives 30, 40, 50; such cells lie in rows 1 to 8, so index ± 10 stays on the
            // board.
            for (int placed = 0; placed < 1; placed++)
            {
                int index = PoolArea.RandomGridNumber();

                if (grids[index].PreferredAngle != 0 && grids[index].PreferredAngle != 180)
                {
                    if (grids[index].Grid_Occupant == Grid.HiddenOccupant.None)
                        if (grids[index - 10].Grid_Occupant == Grid.HiddenOccupant.None && grids[index + 10].Grid_Occupant == Grid.HiddenOccupant.None)
                        {
                            grids[index].Grid_Occupant = Grid.HiddenOccupant.ArchAngel_Main;
                            grids[index - 10].Grid_Occupant = Grid.HiddenOccupant.ArchAngel_Part;
                            grids[index + 10].Grid_Occupant = Grid.HiddenOccupant.ArchAngel_Part;

                            TotalArchAngels++;
                        }
                        else
                        {
                            placed--;
                        }
                    else
                    {
                        placed--;
                    }
                }
                else
                {
                    placed--;
                }


            }

            // Places 21 single occupants on any free cell, corners and edges included, retrying
            // the same way, so 30 cells end up occupied in total.
            for (int placed = 0; placed < 21; placed++)
            {
                int index = PoolArea.RandomGridNumber();

                if (grids[index].Grid_Occupant == Grid.HiddenOccupant.None)
                {
                    grids[index].Grid_Occupant = Grid.HiddenOccupant.Angel;
                    TotalAngels++;
                }
                else
                {
                    placed--;
                }
            }



            // The icon assets load at construction; the tile textures wait for LoadContents.
            SelectionIcon = base.Game.Content.Load<Model>(AssetsPaths.GAMEWORLD_DIRECTORY + "GridIcon");
            SelectionIconEffect = base.Game.Content.Load<Effect>(AssetsPaths.EFFECTS_DIRECTORY + "IconShader");
            SelectionIconTexture = base.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "SelectionTexture");

        }

        /// <summary>
        /// NextDouble returns a value in [0, 1), so the product stays below 100 and truncation
        /// yields 0 to 99, e.g. 0.999 gives 99.
        /// </summary>
        private static int RandomGridNumber()
        {
            return (int)(random.NextDouble() * 100d);
        }



        public override void Initialize()
        {



            base.Initialize();
        }

        /// <summary>
        /// Loads the six textures ChooseHighLightType picks from; it must run before DrawArea,
        /// otherwise every tile is handed a null texture.
        /// </summary>
        public void LoadContents()
        {
            mapTexture_Grid = base.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "grid");
            mapTexture_Highlight = base.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "Highlight");
            mapTexture_SuccessfullHit = base.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "SuccessfullHit");
            mapTexture_FailedHit = base.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "FailedHit");
            mapTexture_FailedHit_Highlight = base.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "FailedHit_Highlight");
            mapTexture_SuccessfullHit_Highlight = base.Game.Content.Load<Texture2D>(AssetsPaths.TEXTURES_DIRECTORY + "SuccessfullHit_Highlight");
        }

        /// <summary>
        /// Drops the board and releases the Map; unlike UnLoad it does not remove the Map from
        /// Game.Components.
        /// </summary>
        protected override void UnloadContent()
        {
            if (grids != null)
            {
                grids = null;
            }

            if (map != null)
            {
                map.UnLoad();
                map = null;
            }

            base.UnloadContent();
        }

        /// <summary>
        /// Clears the textures, the board and the Map, removing the Map from Components first so
        /// the game stops running it. Update and DrawArea both index grids, so neither may run
        /// after this.
        /// </summary>
        public void UnLoad()
        {
            mapTexture_FailedHit = null;
            mapTexture_FailedHit_Highlight = null;
            mapTexture_Grid = null;
            mapTexture_Highlight = null;
            mapTexture_SuccessfullHit = null;
            mapTexture_SuccessfullHit_Highlight = null;



            if (grids != null)
            {
                grids = null;
            }

            if (map != null)
            {
                base.Game.Components.Remove(map);
                map.UnLoad();
                map = null;
            }
        }

        //grid postion is the center of the cell
        public Vector3 GetHighLightPosition()
        {
            // DrawIcon moves the selection icon to this point.
            return grids[RowCols[selectedRow, selectedCol]].Center;
        }

        /// <summary>
        /// Returns the live Grid, so changes a caller makes to it show in the next highlight pass
        /// and draw.
        /// </summary>
        public Grid GetCurrentGrid()
        {
            return grids[RowCols[selectedRow, selectedCol]];
        }

        /// <summary>
        /// True when the selected cell has no recorded hit status. On false both sound flags are
        /// set so the next Update plays InvalidSelect; either way isPlayerNavigating is set, so the
        /// highlight is refreshed next frame.
        /// </summary>
        public bool CanPlace()
        {
            isPlayerNavigating = true;
            if (grids[RowCols[selectedRow, selectedCol]].Grid_Status == Grid.GridStatus.None) { PlayInvalidSelectSound = false; return true; }
            else
            {
                PlayInvalidSelectSound = true;
                PlayPoolSelectSound = true;
                return false;
            }
        }

        /// <summary>
        /// Records the outcome on the selected cell: no occupant gives FailedHit, and every
        /// occupant kind gives SuccessHit. The highlighted variant is set directly because the cell
        /// is still selected; RestoreGridHighLight turns it into the plain variant once the
        /// selection moves away.
        /// </summary>
        public void DecideHit()
        {
            switch (grids[RowCols[selectedRow, selectedCol]].Grid_Occupant)
            {
                case Grid.HiddenOccupant.None:
                    grids[RowCols[selectedRow, selectedCol]].Grid_Status = Grid.GridStatus.FailedHit;
                    grids[RowCols[selectedRow, selectedCol]].GridhighLightType = Grid.TypeOfHighLight.FailedHit_HighLight;

                    IsSuccessHit = false;
                    break;

                case Grid.HiddenOccupant.Angel:
                    grids[RowCols[selectedRow, selectedCol]].Grid_Status = Grid.GridStatus.SuccessHit;
                    grids[RowCols[selectedRow, selectedCol]].GridhighLightType = Grid.TypeOfHighLight.SuccessHit_HighLight;

                    IsSuccessHit = true;
                    break;

                case Grid.HiddenOccupant.ArchAngel_Part:
                    grids[RowCols[selectedRow, selectedCol]].Grid_Status = Grid.GridStatus.SuccessHit;
                    grids[RowCols[selectedRow, selectedCol]].GridhighLightType = Grid.TypeOfHighLight.SuccessHit_HighLight;

                    IsSuccessHit = true;
                    break;

                case Grid.HiddenOccupant.ArchAngel_Main:
                    grids[RowCols[selectedRow, selectedCol]].Grid_Status = Grid.GridStatus.SuccessHit;
                    grids[RowCols[selectedRow, selectedCol]].GridhighLightType = Grid.TypeOfHighLight.SuccessHit_HighLight;

                    IsSuccessHit = true;
                    break;

                default:
                    grids[RowCols[selectedRow, selectedCol]].Grid_Status = Grid.GridStatus.SuccessHit;
                    grids[RowCols[selectedRow, selectedCol]].GridhighLightType = Grid.TypeOfHighLight.SuccessHit_HighLight;

                    IsSuccessHit = true;
                    break;
            }
        }



        public override void Update(GameTime gameTime)
        {
            // Frame time in seconds, used only for the blink countdown.
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Inputs.Update();

            // Counting stops at or below zero; DrawArea performs the reset.
            if (SelectionIconBlinkDelay > 0.0f) SelectionIconBlinkDelay -= dt;
            #region input for navigatin around grids (transform camera align input to actual world input)

            // The two blocks below are identical except for which pool's CameraAngle they read.
            if (poolType != SeltanoPoolType.Seltano04)
            {
                #region navigating for random position
                // The four angle bands cover every finite angle exactly once, with the boundaries
                // 50, 130, 230 and 310 and their negatives going to the front or back bands.
                // Example: 90 falls in the left band and 180 in the back band. In this front band
                // Down raises the column, Up lowers it, Right lowers the row and Left raises it.
                // Each press is checked separately, so two directions in one frame both apply.
                if ((GameWorld.PoolWater.CameraAngle <= 50f && GameWorld.PoolWater.CameraAngle >= -50f) || (GameWorld.PoolWater.CameraAngle <= -310f || GameWorld.PoolWater.CameraAngle >= 310f))
                {
                    //active input for up
                    if (Inputs.ActionDown)
                    {
                        // An out-of-range step leaves the selection unchanged, e.g. column 9 + 1 =
                        // 10 fails and InvalidSelect plays; PlayPoolSelectSound is set either way,
                        // so exactly one sound follows.
                        if (CheckRowColBounds(selectedCol + 1))
                            selectedCol++;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionUp)
                    {
                        if (CheckRowColBounds(selectedCol - 1))
                            selectedCol--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionRight)
                    {
                        if (CheckRowColBounds(selectedRow - 1))
                            selectedRow--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionLeft)
                    {
                        if (CheckRowColBounds(selectedRow + 1))
                            selectedRow++;
                        else
                            PlayInvalidSelectSound = true;

                        isPlayerNavigating = true;
                        PlayPoolSelectSound = true;
                    }
                }

                //active input for down
                if ((GameWorld.PoolWater.CameraAngle <= 230f && GameWorld.PoolWater.CameraAngle >= 130f) || (GameWorld.PoolWater.CameraAngle <= -130f && GameWorld.PoolWater.CameraAngle >= -230f))
                {
                    if (Inputs.ActionUp)
                    {
                        if (CheckRowColBounds(selectedCol + 1))
                            selectedCol++;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionDown)
                    {
                        if (CheckRowColBounds(selectedCol - 1))
                            selectedCol--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionLeft)
                    {
                        if (CheckRowColBounds(selectedRow - 1))
                            selectedRow--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionRight)
                    {
                        if (CheckRowColBounds(selectedRow + 1))
                            selectedRow++;
                        else
                            PlayInvalidSelectSound = true;

                        isPlayerNavigating = true;
                        PlayPoolSelectSound = true;
                    }
                }

                //active input for left
                if ((GameWorld.PoolWater.CameraAngle < 130f && GameWorld.PoolWater.CameraAngle > 50f) || (GameWorld.PoolWater.CameraAngle < -230f && GameWorld.PoolWater.CameraAngle > -310f))
                {
                    if (Inputs.ActionRight)
                    {
                        if (CheckRowColBounds(selectedCol + 1))
                            selectedCol++;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionLeft)
                    {
                        if (CheckRowColBounds(selectedCol - 1))
                            selectedCol--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionUp)
                    {
                        if (CheckRowColBounds(selectedRow - 1))
                            selectedRow--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionDown)
                    {
                        if (CheckRowColBounds(selectedRow + 1))
                            selectedRow++;
                        else
                            PlayInvalidSelectSound = true;

                        isPlayerNavigating = true;
                        PlayPoolSelectSound = true;
                    }
                }

                //active input for right
                if ((GameWorld.PoolWater.CameraAngle > -130f && GameWorld.PoolWater.CameraAngle < -50f) || (GameWorld.PoolWater.CameraAngle > 230f && GameWorld.PoolWater.CameraAngle < 310f))
                {
                    if (Inputs.ActionLeft)
                    {
                        if (CheckRowColBounds(selectedCol + 1))
                            selectedCol++;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionRight)
                    {
                        if (CheckRowColBounds(selectedCol - 1))
                            selectedCol--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionDown)
                    {
                        if (CheckRowColBounds(selectedRow - 1))
                            selectedRow--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionUp)
                    {
                        if (CheckRowColBounds(selectedRow + 1))
                            selectedRow++;
                        else
                            PlayInvalidSelectSound = true;

                        isPlayerNavigating = true;
                        PlayPoolSelectSound = true;
                    }
                }
                #endregion
            }
            else
            {
                #region navigating for 04 position
                // Same four bands and mappings as the block above, reading the angle of
                // PoolWater4.
                if ((GameWorld.PoolWater4.CameraAngle <= 50f && GameWorld.PoolWater4.CameraAngle >= -50f) || (GameWorld.PoolWater4.CameraAngle <= -310f || GameWorld.PoolWater4.CameraAngle >= 310f))
                {
                    //active input for up
                    if (Inputs.ActionDown)
                    {
                        if (CheckRowColBounds(selectedCol + 1))
                            selectedCol++;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionUp)
                    {
                        if (CheckRowColBounds(selectedCol - 1))
                            selectedCol--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionRight)
                    {
                        if (CheckRowColBounds(selectedRow - 1))
                            selectedRow--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionLeft)
                    {
                        if (CheckRowColBounds(selectedRow + 1))
                            selectedRow++;
                        else
                            PlayInvalidSelectSound = true;

                        isPlayerNavigating = true;
                        PlayPoolSelectSound = true;
                    }
                }

                //active input for down
                if ((GameWorld.PoolWater4.CameraAngle <= 230f && GameWorld.PoolWater4.CameraAngle >= 130f) || (GameWorld.PoolWater4.CameraAngle <= -130f && GameWorld.PoolWater4.CameraAngle >= -230f))
                {
                    if (Inputs.ActionUp)
                    {
                        if (CheckRowColBounds(selectedCol + 1))
                            selectedCol++;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionDown)
                    {
                        if (CheckRowColBounds(selectedCol - 1))
                            selectedCol--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionLeft)
                    {
                        if (CheckRowColBounds(selectedRow - 1))
                            selectedRow--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionRight)
                    {
                        if (CheckRowColBounds(selectedRow + 1))
                            selectedRow++;
                        else
                            PlayInvalidSelectSound = true;

                        isPlayerNavigating = true;
                        PlayPoolSelectSound = true;
                    }
                }

                //active input for left
                if ((GameWorld.PoolWater4.CameraAngle < 130f && GameWorld.PoolWater4.CameraAngle > 50f) || (GameWorld.PoolWater4.CameraAngle < -230f && GameWorld.PoolWater4.CameraAngle > -310f))
                {
                    if (Inputs.ActionRight)
                    {
                        if (CheckRowColBounds(selectedCol + 1))
                            selectedCol++;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionLeft)
                    {
                        if (CheckRowColBounds(selectedCol - 1))
                            selectedCol--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionUp)
                    {
                        if (CheckRowColBounds(selectedRow - 1))
                            selectedRow--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionDown)
                    {
                        if (CheckRowColBounds(selectedRow + 1))
                            selectedRow++;
                        else
                            PlayInvalidSelectSound = true;

                        isPlayerNavigating = true;
                        PlayPoolSelectSound = true;
                    }
                }

                //active input for right
                if ((GameWorld.PoolWater4.CameraAngle > -130f && GameWorld.PoolWater4.CameraAngle < -50f) || (GameWorld.PoolWater4.CameraAngle > 230f && GameWorld.PoolWater4.CameraAngle < 310f))
                {
                    if (Inputs.ActionLeft)
                    {
                        if (CheckRowColBounds(selectedCol + 1))
                            selectedCol++;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionRight)
                    {
                        if (CheckRowColBounds(selectedCol - 1))
                            selectedCol--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionDown)
                    {
                        if (CheckRowColBounds(selectedRow - 1))
                            selectedRow--;
                        else
                            PlayInvalidSelectSound = true;

                        PlayPoolSelectSound = true;
                        isPlayerNavigating = true;
                    }
                    if (Inputs.ActionUp)
                    {
                        if (CheckRowColBounds(selectedRow + 1))
                            selectedRow++;
                        else
                            PlayInvalidSelectSound = true;

                        isPlayerNavigating = true;
                        PlayPoolSelectSound = true;
                    }
                }
                #endregion
            }



            #endregion

            #region decide on grid highlight
            // Runs only after a move attempt or CanPlace; clearing the flag first makes it run
            // once per request.
            if (isPlayerNavigating)
            {
                isPlayerNavigating = false;
                for (int i = 0; i < grids.Length; i++)
                {
                    // Because Index equals the array position, only i equal to the selected cell
                    // matches.
                    if (grids[i].Index == RowCols[selectedRow, selectedCol])
                    {
                        // The new cell's type is copied onto the previously selected cell, then
                        // each branch below overwrites that cell with the plain type rebuilt from
                        // its status. With no move (prev equals i) the copy changes nothing, and a
                        // cell already showing a highlighted variant matches no branch, so it
                        // keeps its look.
                        grids[prevSelectedGridIndex].GridhighLightType = grids[i].GridhighLightType;
                        // Example: moving from a missed cell onto an untested one copies None to
                        // the old cell, RestoreGridHighLight then gives it FailedHit from its
                        // status, and the new cell becomes Selection.
                        if (grids[i].GridhighLightType == Grid.TypeOfHighLight.FailedHit)
                        {
                            grids[prevSelectedGridIndex].GridhighLightType = RestoreGridHighLight(prevSelectedGridIndex);
                            grids[i].GridhighLightType = Grid.TypeOfHighLight.FailedHit_HighLight;
                        }
                        if (grids[i].GridhighLightType == Grid.TypeOfHighLight.SuccessHit)
                        {
                            grids[prevSelectedGridIndex].GridhighLightType = RestoreGridHighLight(prevSelectedGridIndex);
                            grids[i].GridhighLightType = Grid.TypeOfHighLight.SuccessHit_HighLight;
                        }
                        if (grids[i].GridhighLightType == Grid.TypeOfHighLight.None)
                        {
                            grids[prevSelectedGridIndex].GridhighLightType = RestoreGridHighLight(prevSelectedGridIndex);
                            grids[i].GridhighLightType = Grid.TypeOfHighLight.Selection;

                        }
                        // Kept so the next pass can restore this cell's plain look.
                        prevSelectedGridIndex = i;
                    }
                }
            }
            #endregion


            #region play select sound
            // At most one sound per frame even after several presses; if any of them was invalid,
            // the invalid sound wins.
            if (PlayPoolSelectSound)
            {
                PlayPoolSelectSound = false;

                if (!PlayInvalidSelectSound)
                {
                    Sound.Play("PoolSelect");
                }
                else
                {
                    PlayInvalidSelectSound = false;
                    Sound.Play("InvalidSelect");
                }
            }


            #endregion

            base.Update(gameTime);
        }

        /// <summary>
        /// Gives the plain look that matches a cell's recorded status; any status other than a hit
        /// or a miss shows the bare grid.
        /// </summary>
        private Grid.TypeOfHighLight RestoreGridHighLight(int index)
        {
            Grid.TypeOfHighLight highLight;

            switch (grids[index].Grid_Status)
            {
                case Grid.GridStatus.SuccessHit:
                    highLight = Grid.TypeOfHighLight.SuccessHit;
                    break;

                case Grid.GridStatus.FailedHit:
                    highLight = Grid.TypeOfHighLight.FailedHit;
                    break;

                case Grid.GridStatus.None:
                    highLight = Grid.TypeOfHighLight.None;
                    break;

                default:
                    highLight = Grid.TypeOfHighLight.None;
                    break;
            }

            return highLight;
        }

        /// <summary>
        /// Accepts 0 to 9 for a row or a column. It sets the invalid flag itself on rejection, so
        /// the caller need not.
        /// </summary>
        private bool CheckRowColBounds(int index)
        {
            if (index < 0)
            {
                PlayInvalidSelectSound = true;
                return false;
            }

            if (index > 9)
            {
                PlayInvalidSelectSound = true;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Draws the blinking icon and then every tile; LoadContents must have run, and the caller
        /// supplies the camera matrices.
        /// </summary>
        public void DrawArea(Matrix view, Matrix proj)
        {
            if (isVisible)
            {
                // The reset below happens only here, so the blink cycle advances only while both
                // Update and DrawArea keep running.
                if (SelectionIconBlinkDelay > 0.5f)
                {
                    DrawIcon(view, proj);
                }
                else if (SelectionIconBlinkDelay <= 0.0f)
                {
                    SelectionIconBlinkDelay = 1.0f;
                }

                Matrix mapMatrix = Matrix.Identity;
                for (int i = 0; i < grids.Length; i++)
                {
                    // The single Map is reconfigured for each cell, so texture and colour must be
                    // set again before every DrawMap2 call.
                    map.Texture = ChooseHighLightType(i);

                    map.RenderColor = Color.LightGreen;

                    // Each tile is only translated to its cell's X, Height and Z, with no rotation
                    // or scaling.
                    mapMatrix = Matrix.Identity * Matrix.CreateTranslation(new Vector3(grids[i].X_Coordinate, grids[i].Height, grids[i].Z_Coordinate));

                    map.DrawMap2(mapMatrix, view, proj, false, false);
                }
            }
        }

        void DrawIcon(Matrix view, Matrix proj)
        {
            // Scale, then translate: the icon shrinks to 0.01 in X and Z and 0.006 in Y and is
            // then moved to the selected cell's centre; the Identity factor changes nothing.
            Matrix iconMatrix = Matrix.Identity * Matrix.CreateScale(0.01f, 0.006f, 0.01f) * Matrix.CreateTranslation(GetHighLightPosition());

            Matrix[] transforms = new Matrix[SelectionIcon.Bones.Count];
            // Absolute bone transforms apply each mesh's offset within the model before the icon
            // matrix.
            SelectionIcon.CopyAbsoluteBoneTransformsTo(transforms);
            Matrix iconWorld = Matrix.Identity;

            foreach (ModelMesh mesh in SelectionIcon.Meshes)
            {
                iconWorld = transforms[mesh.ParentBone.Index] * iconMatrix;

                // The foreach casts each effect to BasicEffect, so the model's meshes must use
                // BasicEffect or an InvalidCastException is thrown.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = iconWorld;
                    effect.Projection = proj;
                    effect.View = view;
                }

                mesh.Draw();
            }
        }

        /// <summary>
        /// Maps a cell's highlight type to one of the six textures, falling back to the plain grid
        /// texture for any other value; it returns null for every case until LoadContents has run.
        /// </summary>
        Texture2D ChooseHighLightType(int i)
        {
            Texture2D tex = null;
            switch (grids[i].GridhighLightType)
            {
                case Grid.TypeOfHighLight.Selection:
                    tex = mapTexture_Highlight;
                    break;

                case Grid.TypeOfHighLight.SuccessHit:
                    tex = mapTexture_SuccessfullHit;
                    break;

                case Grid.TypeOfHighLight.FailedHit:
                    tex = mapTexture_FailedHit;
                    break;

                case Grid.TypeOfHighLight.None:
                    tex = mapTexture_Grid;
                    break;

                case Grid.TypeOfHighLight.SuccessHit_HighLight:
                    tex = mapTexture_SuccessfullHit_Highlight;
                    break;

                case Grid.TypeOfHighLight.FailedHit_HighLight:
                    tex = mapTexture_FailedHit_Highlight;
                    break;

                default:
                    tex = mapTexture_Grid;
                    break;
            }

            return tex;
        }

        /// <summary>
        /// Adds no cleanup of its own; UnLoad and UnloadContent release the board and the Map.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
