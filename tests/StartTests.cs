/*
 * Gives the splash sequence that other test classes reuse and disables parallel test runs for the
 * whole assembly.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Seltano.Tests.GameRunner;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Seltano.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Enter skips the quotation and title splashes. The sequence ends once the main menu is
        /// up.
        /// </summary>
        internal static Step[] Splashes() => new[]
        {
            Until<VelsalioSplashScreen>(), Until<QuotationSplashScreen>(), Key(Keys.Enter),
            Until<SeltanoSplashScreen>(), Key(Keys.Enter), Until<BackgroundScreen>(), Until<MainMenuScreen>()
        };

        [Fact]
        public void SplashesLeadToTheMainMenu() => Run(Splashes);
    }
}
