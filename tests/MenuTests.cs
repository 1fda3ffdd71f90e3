/*
 * Drives each main menu entry from the menu to the screens it opens and back, with keyboard Key
 * steps or gamepad Stick and Press steps. After each input an Until step waits for a screen type
 * or a condition. Several of the tests start from the splashes and others from
 * GameplayTests.ToMainMenu. The exit tests end when the game closes.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Seltano.Tests.GameRunner;

namespace Seltano.Tests
{
    /// <summary>The main menu's entries other than New Game and HighScores, each to its end.</summary>
    public class MenuTests
    {
        /// <summary>The topmost screen that is not leaving.</summary>
        static GameScreen Top(ScreenManager s) => s.GetScreens().LastOrDefault(x => !x.IsExiting);

        /// <summary>
        /// Presses one key, then waits until a screen of type T appears.
        /// </summary>
        static IEnumerable<Step> To<T>(Keys key) => new[] { Key(key), Until<T>() };

        [Fact]
        public void HowToPlayPagesStepForwardAndBackThenReturnToTheMenu() => Run(HowToPlay);

        // How To Play is the first entry; N pages forward, Backspace back.
        static Step[] HowToPlay() => StartTests.Splashes()
            .Concat(To<Help1Screen>(Keys.Enter)).Concat(To<Help2Screen>(Keys.N)).Concat(To<Help1Screen>(Keys.Back))
            .Concat(To<Help2Screen>(Keys.N)).Concat(To<Help3Screen>(Keys.N)).Concat(To<Help4Screen>(Keys.N))
            .Concat(To<Help5Screen>(Keys.N)).Concat(To<Help6Screen>(Keys.N)).Concat(To<Help6bScreen>(Keys.N))
            .Concat(To<Help7Screen>(Keys.N)).Concat(To<Help6bScreen>(Keys.Back)).Concat(To<Help7Screen>(Keys.N))
            .Append(Key(Keys.N)).Append(Until(s => Top(s) is MainMenuScreen && !s.GetScreens().Any(x => x is MainHelpScreen)))
            .ToArray();

        [Fact]
        public void CreditsRunOnTheirTimersToTheMenuAndBackLeavesThem() => Run(Credits);

        /// <summary>
        /// The screens are matched by type name, so any screen whose name contains "Credits" counts
        /// as still showing.
        /// </summary>
        static bool NoCredits(ScreenManager s) => Top(s) is MainMenuScreen && !s.GetScreens().Any(x => x.GetType().Name.Contains("Credits"));

        /// <summary>
        /// Four steps down reach Credits. The first pass lets the screens advance in the order
        /// awaited here, with 7 before 6, and then return to the menu. The second pass enters again
        /// and leaves early with B at the second page.
        /// </summary>
        static Step[] Credits() => GameplayTests.ToMainMenu.Concat(new[]
        {
            Wait(60), Stick(0, 1), Stick(0, 1), Stick(0, 1), Stick(0, 1), Press(Buttons.A), // Credits
            Until<MainCreditsScreen>(), Until<Credits1Screen>(), Until<Credits2Screen>(), Until<Credits3Screen>(),
            Until<Credits4Screen>(), Until<Credits5Screen>(), Until<Credits7Screen>(), Until<Credits6Screen>(),
            Until<Credits8Screen>(), Until<CreditsDedicationScreen>(), Until<Credits9Screen>(), Until(NoCredits),
            Stick(0, 1), Stick(0, 1), Stick(0, 1), Stick(0, 1), Press(Buttons.A),
            Until<Credits2Screen>(), Press(Buttons.B), Until(NoCredits),
        }).ToArray();

        [Fact]
        public void GameControlsShowOverTheMenuAndLeaveToIt() => Run(GameControls);

        static Step[] GameControls()
        {
            // The menu is kept from before the popup opens, so the later steps can check that it
            // never starts exiting and that it is the top screen again afterwards.
            MainMenuScreen menu = null;
            return GameplayTests.ToMainMenu.Concat(new[]
            {
                Wait(60), Do(s => menu = s.GetScreens().OfType<MainMenuScreen>().Single()),
                Stick(0, 1), Stick(0, 1), Stick(0, 1), Press(Buttons.A), // Game Controls
                Until(s => Top(s) is ControllerScreen && Top(s).IsPopup && !menu.IsExiting),
                Press(Buttons.A), // "...can we get in already!"
                Until(s => Top(s) == menu && !s.GetScreens().Any(x => x is ControllerScreen)),
            }).ToArray();
        }

        [Fact]
        public void UnlockFullGameReachesTheMarketplaceWhichLeavesATrial() => Run(Unlock);

        // The menu takes up the signed-in gamer a second after it appears.
        static Step[] Unlock() => StartTests.Splashes().Append(Wait(90)).Concat(Presses(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Enter))
            .Append(Until(s => Guide.MarketplaceShownTo == PlayerIndex.One && Guide.IsTrialMode && Top(s) is MainMenuScreen))
            .ToArray();

        [Fact]
        public void ExitGameInTheTrialConfirmsThenSellsTheGameAndExits() => Run(ExitTrial);

        // Up wraps round to Exit Game.
        static Step[] ExitTrial() => StartTests.Splashes().Concat(new[]
        {
            Key(Keys.Up), Key(Keys.Enter), Until<MessageBoxScreen>(),
            Key(Keys.Escape), Until(s => Top(s) is MainMenuScreen && !s.GetScreens().Any(x => x is MessageBoxScreen)),
            Key(Keys.Enter), Until<MessageBoxScreen>(), Key(Keys.Enter),
            Until<QuitBuyGameScreen>(), Exits(Key(Keys.X)),
        }).ToArray();

        [Fact]
        public void ExitGameInTheFullGameSaysFarewellAndExitsByItself() => Run(ExitFull);

        static Step[] ExitFull()
        {
            Guide.SimulateTrialMode = false;
            return GameplayTests.ToMainMenu.Concat(new[]
            {
                Wait(60), Stick(0, -1), Press(Buttons.A), Until<MessageBoxScreen>(), Press(Buttons.A),
                Until<QuitFullGameScreen>(), Exits(),
            }).ToArray();
        }
    }
}
