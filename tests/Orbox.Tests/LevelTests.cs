/*
 * Plays levels built from map rows on the live screen through the shared GameFixture. The orb
 * moves by drag or by Move, and the tests read back cell positions, remaining figures, the
 * waypoint path, the score and the top screen. The tests that use LevelCollection.Current give
 * GameScreen.Settings a fresh instance and switch to level 1 before they rely on scores, unlocks
 * or totals.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using OrboxC.Core.Entities;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Entities.GameModels.Redirects;
using OrboxC.Core.ScreenManager;
using Xunit;

namespace Orbox.Tests
{
    /// <summary>
    /// Levels built by LevelFactory from maps, played on the screen.
    /// </summary>
    [Collection("Game")]
    public class LevelTests
    {
        /// <summary>
        /// Eight walls wide, the same width as the middle rows it encloses.
        /// </summary>
        private const string Wall = "## ## ## ## ## ## ## ##";

        private readonly GameFixture game;

        public LevelTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void ADragSlidesTheOrbCellByCellUntilSomethingStopsIt()
        {
            Level level = game.ShowLevel(1, Wall, "## <> .. .. .. .. .. ##", Wall);
            // A rightward swipe on the screen; the orb then keeps sliding until the wall at x 7
            // stops it.
            game.Drag(new Vector2(200, 300), new Vector2(400, 300));
            game.WaitUntil(() => level.Player.IsStopped);
            game.WaitFrames(2);

            Assert.Equal(6, game.Run(() => level.Player.ClientX));
            // One waypoint is kept for each cell left, x 1 to 5, and five steps give 50 points.
            Assert.Equal(new[] { 1f, 2, 3, 4, 5 }, game.Run(() => level.WayPoints.Select(step => step.FromX).ToArray()));
            Assert.Equal(50, game.Run(() => level.Score));
        }

        [Fact]
        public void TheOrbTakesACoinThenArmsAndBlowsABomb()
        {
            // The coin is at x 3 and the bomb at x 5, just before the wall.
            Level level = game.ShowLevel(2, Wall, "## <> .. $$ .. bb ## ##", Wall);
            game.Move(level, Direction.Right);
            // The first move takes the coin on the way and stops at x 4 with the bomb still in
            // place.
            Assert.Equal(4, game.Run(() => level.Player.ClientX));
            Assert.Empty(game.Run(() => level.GetFiguresByType(FigureTypes.Coin).ToList()));
            Assert.Single(game.Run(() => level.GetFiguresByType(FigureTypes.Bomb).ToList()));

            // The second move sets the bomb off; the level completes and the bomb is gone.
            game.Move(level, Direction.Right);
            game.WaitFor<LevelCompleteScreen>();
            Assert.Empty(game.Run(() => level.GetFiguresByType(FigureTypes.Bomb).ToList()));
        }

        [Fact]
        public void AWonLevelShowsItsScoreAndNextGoesOn()
        {
            LevelCollection levels = LevelCollection.Current;
            game.Run(() =>
            {
                // A fresh Settings means no stored scores or unlocks left by earlier tests affect
                // this one.
                GameScreen.Settings = new Settings();
                levels.Switch(1);
            });
            Level level = game.Run(() => levels.ActiveLevel);
            game.Show(level);
            game.Move(level, Direction.Right);
            game.Move(level, Direction.Down);
            game.Move(level, Direction.Right);
            game.WaitFor<LevelCompleteScreen>();
            Assert.Equal(100, game.Run(() => level.Score));

            // Two taps at the same point lead from the completion screen on to level 2.
            game.Tap(500, 430);
            game.Tap(500, 430);
            Assert.Equal(2, game.Run(() => levels.Number));
            Assert.Same(game.Run(() => levels.ActiveLevel), game.Top);

            LevelEntry[] state = game.Run(() => levels.GetLevelState().ToArray());
            // After winning level 1, levels 1 and 2 are open and level 3 is still locked.
            Assert.Equal(new[] { false, false, true }, state.Take(3).Select(entry => entry.Locked));
            Assert.Equal(100, state[0].Score);
            Settings saved = game.Run(() => OrboxC.Core.Components.Storage.Instance.Load<Settings>());
            // The win was written to storage, not only to the in-memory settings.
            Assert.Equal(100, saved.Levels.Single(item => item.Level == 1).Value);
        }

        [Fact]
        public void NextLeavesTheStoredBestOfTheLevelItStartsOutOfTheTotal()
        {
            LevelCollection levels = LevelCollection.Current;
            game.Run(() =>
            {
                GameScreen.Settings = new Settings();
                // Level 2 starts with a stored best of 40.
                GameScreen.Settings[2].Value = 40;
                levels.Switch(1);
            });
            game.Show(game.Run(() => levels.ActiveLevel));
            int[] totals = game.Run(() =>
            {
                int before = levels.TotalScore;
                levels.Next();
                return new[] { before, levels.TotalScore };
            });

            Assert.Equal(2, game.Run(() => levels.Number));
            // Starting level 2 with Next takes its stored 40 out of the total.
            Assert.Equal(totals[0] - 40, totals[1]);
        }

        [Fact]
        public void AnOrbThatLeavesTheGridComesBackWithTheLastPathAsAGhost()
        {
            // Row 1 has no wall on the right, so the orb can run off the grid at x 4.
            Level level = game.ShowLevel(1, "## ## ## ##", "## <> .. ..", "## ## ## ##");
            // Moves the player directly rather than through game.Move.
            game.Run(() => level.Player.Move(Direction.Right));
            // OldWayPoints is set once the lost path has been kept.
            game.WaitUntil(() => level.OldWayPoints != null);
            game.WaitFrames(30);

            Assert.Equal(new Vector2(1, 1), game.Run(() => new Vector2(level.Player.ClientX, level.Player.ClientY)));
            Assert.False(game.Run(() => level.IsLose));
            Assert.Empty(game.Run(() => level.WayPoints.ToList()));
            // The orb is back at its start and the level is not lost; the old path holds the
            // ghost, and the new path is empty.
            Assert.True(game.Run(() => level.OldWayPoints.Count()) > 2);
        }
    }
}
