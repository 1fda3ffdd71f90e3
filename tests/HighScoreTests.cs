/*
 * Plays the last move of a game to check where its score is saved: in the full game it lands in
 * the fourth table (Name4/HiScore4) and is read back at the next start, while a trial writes no
 * file at all. The steps share static state, namely Guide.SimulateTrialMode and
 * SeltanoGame.SaveData, and the fresh storage from NewStorage. A last fact calls
 * CreateNewHighScores directly to check that it leaves a table that is already present alone and
 * fills only the null ones.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Seltano.GameLogic;
using Xunit;
using static Seltano.Tests.GameRunner;
using static Seltano.Tests.GameplayTests;

namespace Seltano.Tests
{
    public class HighScoreTests
    {
        /// <summary>
        /// There are eleven descending scores. When 50 goes in after 55 at index 5, the trailing 0
        /// drops off, which gives the array checked in NextStartShowsTheScore.
        /// </summary>
        static readonly int[] Earlier = { 95, 85, 75, 65, 55, 45, 35, 25, 15, 5, 0 };

        /// <summary>The last patient, a Leprous one worth 50, placed on an angel's tile ends the game.</summary>
        static Step[] HealTheLastPatient()
        {
            // This stays -1 until the first Do step runs. CursorTo takes a lambda, so it reads the
            // tile found then, not the value at the time the array is built.
            int angelTile = -1;
            return new[]
            {
                Do(s =>
                {
                    var level = Level(s);
                    // With only this one patient left, placing it ends the level, and the score
                    // comes to the 50 awaited below.
                    level.Total_Leprous = 1;
                    level.Total_Palsy = level.Total_Blind = level.Total_Demoniac = level.Total_Minor = 0;
                    // This finds the first grid whose hidden occupant is an angel, and its index
                    // is where the cursor goes.
                    angelTile = Pool(s).grids.First(g => g.Grid_Occupant == Grid.HiddenOccupant.Angel).Index;
                }),
                CursorTo(() => angelTile), Press(Buttons.A),
                Until(s => Level(s).PlayerDone && Level(s).PlayerScore == 50),
                // 50 is no new high: the trial's tables are blank, the full game's mode table starts at 95
                Wait(5), Do(s => Assert.Equal(0, s.Game.Components.OfType<HUD>().Single().GameOverBanner.GameOverState)),
                Wait(60), Press(Buttons.Back), Until<MainMenuScreen>(),
            };
        }

        static Step[] FullGameSavesTheScore()
        {
            // The flag is set while the steps are built, before any of them runs.
            Guide.SimulateTrialMode = false;
            return ToPlay(3).Append(Do(s =>
            {
                // The two-minute table already full of earlier scores.
                for (int i = 0; i < 11; i++)
                {
                    // This fills all eleven slots, 0 to 10, so a new score must push the lowest
                    // one out.
                    SeltanoGame.SaveData.Name4[i] = "earlier" + i;
                    SeltanoGame.SaveData.HiScore4[i] = Earlier[i];
                }
            })).Concat(HealTheLastPatient()).ToArray();
        }

        static Step[] NextStartShowsTheScore()
        {
            Guide.SimulateTrialMode = false;
            return ToMainMenu.Concat(new[]
            {
                Do(s =>
                {
                    var data = SeltanoGame.SaveData;
                    // 50 sits between 55 and 45, and the old 0 is gone.
                    Assert.Equal(new[] { 95, 85, 75, 65, 55, 50, 45, 35, 25, 15, 5 }, data.HiScore4);
                    // The new entry's slot, index 5, takes the current user's name.
                    Assert.Equal(Environment.UserName, data.Name4[5]);
                    // The other four tables stay blank, with "--" names and zero scores.
                    foreach (var (names, scores) in new[] { (data.Name, data.HiScore), (data.Name2, data.HiScore2), (data.Name3, data.HiScore3), (data.Name5, data.HiScore5) })
                        Assert.True(names.All(n => n == "--") && scores.All(h => h == 0));
                }),
                Wait(60), Stick(0, 1), Stick(0, 1), Press(Buttons.A), // HighScores
                Until<HighScoresScreen>(),
                Do(s => s.AddScreen(new HighScoresScreen())), Wait(30), // made before it has a manager
            }).ToArray();
        }

        [Fact]
        public void AFullGameScoreIsSavedInItsModesTableAndLoadedAtTheNextStart()
        {
            // The second run reads what the first saved, so the two runs must keep this order on
            // the same storage.
            NewStorage();
            Run(FullGameSavesTheScore);
            Run(NextStartShowsTheScore);
        }

        static Step[] TrialSavesNothing() => ToPlay(0).Concat(new[]
        {
            Do(s =>
            {
                var data = SeltanoGame.SaveData; // no file: every table blank
                Assert.True(new[] { data.HiScore, data.HiScore2, data.HiScore3, data.HiScore4, data.HiScore5 }.All(t => t.All(h => h == 0)));
            })
        }).Concat(HealTheLastPatient()).Concat(new[]
        {
            Do(s => Assert.Empty(Directory.GetFiles(Environment.GetEnvironmentVariable("SELTANO_STORAGE"), "*.xml", SearchOption.AllDirectories))),
            Wait(60), Stick(0, 1), Stick(0, 1), Press(Buttons.A), // HighScores leads to the marketplace
            Wait(120), Until(s => !s.GetScreens().Any(x => x is HighScoresScreen) && s.GetScreens().Last() is MainMenuScreen),
        }).ToArray();

        [Fact]
        public void ATrialWritesNoScoresAndItsHighScoresEntryOffersThePurchase()
        {
            NewStorage();
            Run(TrialSavesNothing);
        }

        [Fact]
        public void CreateNewHighScoresFillsOnlyTheMissingTables()
        {
            // Only the third table is present, and it holds a single entry.
            SeltanoGame.SaveData = new GameData { Name3 = new[] { "kept" }, HiScore3 = new[] { 7 }, Date3 = new[] { "today" } };
            SeltanoGame.CreateNewHighScores();
            var data = SeltanoGame.SaveData;
            Assert.Equal(new[] { 7 }, data.HiScore3);
            Assert.Equal("kept", data.Name3[0]);
            // Each null table gets eleven "--" names, while table 3 keeps its one entry and does
            // not grow to eleven.
            foreach (var names in new[] { data.Name, data.Name2, data.Name4, data.Name5 })
                Assert.Equal(Enumerable.Repeat("--", 11), names);
            Assert.Equal("Level 5", data.Remarks5[0]);
        }
    }
}
