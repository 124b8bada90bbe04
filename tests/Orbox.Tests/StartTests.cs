/*
 * Checks the game's state right after start-up and the buttons that hand web addresses to the
 * browser. Both tests read the shared GameFixture: one reads its screen list and loaded levels,
 * and the other captures the output of three taps.
 */
using System;
using System.Linq;
using OrboxC.Core.Entities;
using Xunit;

namespace Orbox.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void TheGameLoadsTheLevelMapsAndOpensTheMainMenu()
        {
            Assert.Equal(new[] { "BackgroundScreen", "MainMenuScreen" },
                         game.Screens.Take(2).Select(screen => screen.GetType().Name));
            // Seven level maps are loaded at start-up.
            Assert.Equal(7, game.Run(() => LevelCollection.Current.Count));
        }

        [Fact]
        public void SocialAndBuyButtonsHandTheirAddressesToTheBrowser()
        {
            game.Show(null);
            string output = game.Output(() =>
            {
                game.Tap(405, 410);
                game.Tap(475, 410);
                game.Tap(690, 330);
            });

            // Each tap should write exactly one line; blank lines are dropped before counting.
            string[] lines = output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, lines.Length);
            // Each of the three buttons hands over a different address.
            Assert.Equal(3, lines.Distinct().Count());
            Assert.All(lines, line => Assert.StartsWith("VIEW http", line));
        }
    }
}
