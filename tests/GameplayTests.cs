using System;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Seltano.GameLogic;
using Xunit;
using static Seltano.Tests.GameRunner;

namespace Seltano.Tests
{
    public class GameplayTests
    {
        /// <summary>From the start to the main menu with a controller attached.</summary>
        internal static Step[] ToMainMenu => new[]
        {
            AttachPad(), Until<QuotationSplashScreen>(), Press(Buttons.A), Until<SeltanoSplashScreen>(),
            Press(Buttons.A), Until<MainMenuScreen>()
        };

        /// <summary>From the start through New Game, the mode (X pressed that many times) and pool 1 to play.</summary>
        internal static Step[] ToPlay(int modes) => ToMainMenu.Concat(new[]
        {
            Wait(60), Stick(0, 1), Press(Buttons.A), Until<GameModeSelectionScreen>()
        }).Concat(Enumerable.Range(0, modes).Select(_ => Press(Buttons.X))).Concat(new[]
        {
            // the mode is stored once its screen has gone, as a player takes a moment over the pool
            Press(Buttons.A), Until<GameLocationSelectionScreen>(), Wait(60), Press(Buttons.A),
            Until<LoadingScreen>(), Until<GameplayScreens>(), Until(s => Level(s) != null && Level(s).Enabled)
        }).ToArray();

        internal static GameLevels Level(ScreenManager s) => s.Game.Components.OfType<GameLevels>().FirstOrDefault();
        internal static PoolArea Pool(ScreenManager s) => s.Game.Components.OfType<PoolArea>().First();

        /// <summary>
        /// Moves the cursor to the tile with the given index, row * 10 + column. With the camera
        /// unturned the stick's left and right step the rows up and down, its up and down the columns.
        /// </summary>
        internal static Step CursorTo(Func<int> index) => Then(s =>
        {
            int from = Pool(s).GetCurrentGrid().Index, rows = index() / 10 - from / 10, columns = index() % 10 - from % 10;
            return Enumerable.Range(0, Math.Abs(rows)).Select(_ => Stick(-Math.Sign(rows), 0))
                .Concat(Enumerable.Range(0, Math.Abs(columns)).Select(_ => Stick(0, Math.Sign(columns))));
        });

        [Fact]
        public void NewGameLeadsThroughModeAndLocationToPlay()
        {
            Run(FourMinutes);
            Run(EarlyContinue);
            Run(NoLevelNamed);
        }

        static Step[] FourMinutes() => ToPlay(1).Append(
            Until(s => Level(s) is Level2 timed && timed.GamePlayDuration < 240 && timed.GamePlayDuration > 230)).ToArray();

        // Continue pressed before the play options hand on by themselves opens one mode screen.
        static Step[] EarlyContinue() => ToMainMenu.Concat(new[]
        {
            Wait(60), Stick(0, 1), Press(Buttons.A), Until<PlayOptionsMenuScreen>(), Press(Buttons.A),
            Until<GameModeSelectionScreen>(), Wait(90), Do(s => Assert.Single(s.GetScreens().OfType<GameModeSelectionScreen>())),
        }).ToArray();

        // A gameplay screen made with no level plays the untimed one.
        static Step[] NoLevelNamed() => ToMainMenu.Concat(new[]
        {
            Do(s => LoadingScreen.Load(s, true, new GameplayScreen())), Until(s => Level(s) is Level1 && Level(s).Enabled), Wait(30),
        }).ToArray();

        [Fact]
        public void PatientsHealedOnAngelTilesScoreAndMissesShowTheStar() => Run(HitAndMiss);

        static Step[] HitAndMiss()
        {
            int angelTile = -1, emptyTile = -1;
            return ToPlay(0).Concat(new[]
            {
                Do(s =>
                {
                    var grids = Pool(s).grids;
                    angelTile = grids.First(g => g.Grid_Occupant == Grid.HiddenOccupant.Angel && g.Index > 0).Index;
                    emptyTile = grids.First(g => g.Grid_Occupant == Grid.HiddenOccupant.None && g.Index > angelTile).Index;
                }),
                Press(Buttons.RightShoulder),
                Until(s => Level(s).CurrentManType == 1),
                CursorTo(() => angelTile),
                Until(s => Pool(s).GetCurrentGrid().Index == angelTile),
                Press(Buttons.A),
                Until(s => Level(s).PlayerScore == 35 && Pool(s).IsSuccessHit),
                Until(s => Level(s).Angels[0].IsFinallyVisible),
                CursorTo(() => emptyTile),
                Until(s => Pool(s).GetCurrentGrid().Index == emptyTile),
                Wait(130), // the select delay
                Press(Buttons.A),
                Until(s => !Pool(s).IsSuccessHit && Level(s).PlayerScore == 35 &&
                    Level(s).man.Any(m => m.isVisible && m.CurrentAnimation == Man2.PlayerAnimations.Disappointed01)),
                Until(s => Level(s).GamePlayDuration < 85), // the untimed level counts its seconds too
            }).ToArray();
        }

        [Fact]
        public void UsingTheLastPatientEndsTheGameAndBackReturnsToTheMenu() => Run(LastPatient);

        static Step[] LastPatient() => ToPlay(0).Concat(new[]
            {
                Do(s =>
                {
                    var level = Level(s);
                    level.Total_Leprous = 1;
                    level.Total_Palsy = level.Total_Blind = level.Total_Demoniac = level.Total_Minor = 0;
                }),
                Press(Buttons.A),
                Until(s => Level(s).PlayerDone),
                Wait(60), Press(Buttons.Back), // "Press BACK to exit"
                Until<MainMenuScreen>(),
            }).ToArray();

        [Fact]
        public void TheClockRunsDownToTimeUp() => Run(TimeUp);

        static Step[] TimeUp() => ToPlay(4).Concat(new[]
            {
                Until(s => Level(s) is Level2 timed && timed.GamePlayDuration < 90 && Level(s).GameStatusMessage == "01:29"),
                Do(s => Level(s).GamePlayDuration = 1),
                Until(s => Level(s).PlayerDone && Level(s).GameStatusMessage == "Time Up!"),
            }).ToArray();

        [Fact]
        public void StartPausesAndTheMenuResumesOrQuitsWithConfirmation() => Run(Pause);

        static Step[] Pause() => ToPlay(0).Concat(new[]
            {
                Press(Buttons.Start),
                Until<PauseMenuScreen>(), Until(s => !Level(s).Enabled),
                Stick(0, 1), Press(Buttons.A), // Resume Game, below UnLock Full Game
                Until(s => Level(s).Enabled),
                Press(Buttons.Start), Until<PauseMenuScreen>(),
                Stick(0, 1), Stick(0, 1), Press(Buttons.A), // Quit Game
                Until<MessageBoxScreen>(), Press(Buttons.A),
                Until<MainMenuScreen>(),
                Do(s => s.AddScreen(new MessageBoxScreen("Quit?"))), Wait(30), Press(Buttons.B), // a text box shows
                Until(s => !s.GetScreens().Any(x => x is MessageBoxScreen)),
            }).ToArray();

        [Fact]
        public void QuittingAfterAnArchAngelHasAppearedReachesTheMenu() => Run(QuitAfterArchAngel);

        static Step[] QuitAfterArchAngel()
        {
            int archTile = -1;
            return ToPlay(0).Concat(new[]
            {
                Do(s => archTile = Pool(s).grids.First(g => g.Grid_Occupant == Grid.HiddenOccupant.ArchAngel_Main).Index),
                CursorTo(() => archTile), Press(Buttons.A),
                Until(s => Level(s).currentAngel is Angel arch && arch.IsFinallyVisible && Level(s).arch_Angels.Contains(arch)),
                Press(Buttons.Start), Until<PauseMenuScreen>(),
                Stick(0, 1), Stick(0, 1), Press(Buttons.A), // Quit Game
                Until<MessageBoxScreen>(), Press(Buttons.A),
                Until<MainMenuScreen>(), Wait(60), Until<MainMenuScreen>(),
                Do(s => Assert.DoesNotContain(s.Game.Components, c => c is Angel || c is Map)), // the game's are all gone
            }).ToArray();
        }

        [Fact]
        public void TheCursorStaysOnTheGridAndTurnsWithTheCamera() => Run(CursorRules);

        static Step[] CursorRules()
        {
            Step At(int tile) => Until(s => Pool(s).GetCurrentGrid().Index == tile);
            Step Camera(float angle) => Do(s => GameWorld.PoolWater.CameraAngle = angle);
            return ToPlay(0).Concat(new[]
            {
                At(93), Stick(-1, 0), Wait(5), At(93),        // row 9 is the last: left goes nowhere
                Stick(0, 1), At(94),                           // camera unturned: down is the next column
                Camera(180), Stick(0, 1), At(93),              // seen from the far side down goes back
                Camera(90), Stick(1, 0), At(94),               // from the left side right is the next column
                Camera(-90), Stick(0, 1), At(84),              // from the right side down is the row before
            }).ToArray();
        }

        [Fact]
        public void PlacementFollowsTheTilesAndThePatientsLeft() => Run(PlacementRules);

        static Step[] PlacementRules()
        {
            int archTile = -1, freeTile = -1;
            return ToPlay(0).Concat(new[]
            {
                Do(s =>
                {
                    archTile = Pool(s).grids.First(g => g.Grid_Occupant == Grid.HiddenOccupant.ArchAngel_Main).Index;
                    freeTile = Pool(s).grids.First(g => g.Grid_Occupant == Grid.HiddenOccupant.None && g.Index != 93).Index;
                }),
                CursorTo(() => archTile), Press(Buttons.A),
                Until(s => Level(s).PlayerScore == 150 && Level(s).Total_Leprous == 4), // 50 points times 3
                Wait(130), Press(Buttons.A), Wait(10),                                  // the tile is taken
                Until(s => Level(s).Total_Leprous == 4 && Level(s).PlayerScore == 150),
                Do(s => Level(s).Total_Palsy = 0), Press(Buttons.RightShoulder),
                CursorTo(() => freeTile), Wait(130), Press(Buttons.A),                  // no Palsy patient left
                Until(s => Level(s).WarningMessage == "Choose another patient!" &&
                    Pool(s).GetCurrentGrid().Grid_Status == Grid.GridStatus.None),
                Press(Buttons.RightShoulder), Press(Buttons.RightShoulder), Press(Buttons.RightShoulder),
                Press(Buttons.RightShoulder), Until(s => Level(s).CurrentManType == 0), // the types wrap round
            }).ToArray();
        }
    }
}
