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
            Assert.True(game.Run(() => LevelCollection.Current.Count) > 0);
        }
    }
}
