/*
 * Checks the rules that building and playing a level rest on, using the GameFixture that xUnit
 * shares across the "Game" collection. Most tests build a level from map rows with ShowLevel, move
 * the orb with Move or WaitFrames, then read positions, figures or the top screen back through
 * game.Run. Other tests work on single objects: a WayPointCollection, a Map handed to
 * LevelFactory.Create, a Sensor touched directly, and a Camera2D given a pinch gesture.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using OrbocB.Core.Helpers;
using OrboxC.Core.Components;
using OrboxC.Core.Entities;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.Entities.GameModels.Redirects;
using OrboxC.Core.ScreenManager;
using OrboxC.Level;
using Xunit;

namespace Orbox.Tests
{
    /// <summary>
    /// The rules that building and playing a level rest on.
    /// </summary>
    [Collection("Game")]
    public class LevelRuleTests
    {
        /// <summary>
        /// Supplied by the "Game" collection, so one instance and its screens and settings are
        /// shared with every test class in that collection.
        /// </summary>
        private readonly GameFixture game;

        public LevelRuleTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void WayPointsKeepTheirOrderAndCurrentIsTheFirstNotYetTravelled()
        {
            Level level = game.ShowLevel(1, "<> .. .. ..");
            // The score asserted at the end is 20 for two steps, twice the 10 passed here.
            var path = new WayPointCollection(10);
            // This overload reads the live player, so it goes through game.Run; the next line adds
            // a ready-made step instead.
            game.Run(() => path.Add(level.Player, 2, 0));
            // TravelLeft 1 marks this step as not yet travelled, so it can become Current later.
            path.Add(new WayPoint { FromX = 2, ToX = 3, TravelTime = 1, TravelLeft = 1 });

            Assert.Equal(new[] { 2f, 3 }, path.Select(step => step.ToX));
            // The expected time is twice PlayerSpeed, matching the two cells from the start at x 0
            // to x 2.
            Assert.Equal(2 * Player.PlayerSpeed, path.First().TravelTime);
            Assert.Same(path.First(), path.Current);
            // A step counts as travelled once its TravelLeft is 0, so Current moves on to the next
            // step.
            path.First().TravelLeft = 0;
            Assert.Same(path.Last(), path.Current);
            path.Last().TravelLeft = 0;
            // When every step has been travelled there is no current step.
            Assert.Null(path.Current);
            Assert.Equal(20, path.GetScore());

            path.Clear();
            Assert.Empty(path);
        }

        [Fact]
        public void EachCodeBuildsTheFigureWhosePatternMatchesItWhole()
        {
            // Each space-separated code fills one cell of row 0; "bbb" matches no pattern whole,
            // so cell 9 stays empty.
            Level level = game.ShowLevel(1, @"<> .. ## 00 07 27 t4 t4 \# bbb");
            // Collects the class name of each of the ten cells, or null where the cell has no
            // figure.
            string[] types = game.Run(() => Enumerable.Range(0, 10)
                .Select(x => level.Figures[x, 0] == null ? null : level.Figures[x, 0].GetType().Name).ToArray());

            Assert.Equal(new[] { "Start", "Space", "Brick", "EmptyBrick", "Labyrinth", "Magnet", "Teleport", "Teleport", "LeftToDown", null }, types);
            // The digit after "t" is kept as the teleport's "num" option, so "t4" reads back as
            // "4".
            Assert.Equal("4", game.Run(() => level.Figures[6, 0].GetOption("num")));
        }

        [Fact]
        public void ALargeMapIsZoomedToFitThePlayAreaAndCentred()
        {
            // The map is a 40 by 10 grid, wide enough that it has to be zoomed out.
            var map = new Map(40, 10, 1);
            map.Add(0, 0, "<>");
            Level level = game.Run(() => LevelFactory.Create(game.Game, map));

            Assert.Equal(635f / 1280, level.Camera.Zoom, 4);
            Assert.Equal(0, level.Offset.X, 3);
            // The height left over after scaling is split evenly above and below: (480 - 320 ×
            // 0.49609) / 2 ≈ 160.6. The width fills the area, so X is 0.
            Assert.Equal((480 - 320 * 635f / 1280) / 2, level.Offset.Y, 3);
        }

        [Theory]
        [InlineData(@"## ## ## ## ##;## <> .. \# ##;## ## ## .. ##;## ## ## .. ##;## ## ## ## ##", "R", 3, 3)]
        [InlineData("## ## ## ## ## ## ## ## ##;## <> .. t1 ## t1 .. .. ##;## ## ## ## ## ## ## ## ##", "R", 7, 1)]
        [InlineData("## ## ## ## ##;## ## <> ## ##;## || hh || ##;## ## .. ## ##;## ## ## ## ##", "D U", 2, 3)]
        [InlineData("## ## ## ## ## ##;## <> .. 01 .. ##;## ## ## ## ## ##", "R R", 3, 1)]
        [InlineData("## ## 28 ## ## ##;## <> .. .. .. ##;## ## ## ## ## ##", "R", 2, 1)]
        [InlineData("## ## ## ## ## ##;## <> ** .. ## ##;## ## ## ## ## ##", "R L", 3, 1)]
        [InlineData("## ## ## ## ## ##;## <> .. ii .. ##;## ## ## ## ## ##", "R w R", 4, 1)]
        public void EachFigureActsOnTheOrb(string rows, string moves, int x, int y)
        {
            // Rows are separated by ';' and moves by spaces; "w" waits 20 frames instead of
            // moving.
            Level level = game.ShowLevel(1, rows.Split(';'));
            foreach (string move in moves.Split(' '))
            {
                if (move == "w")
                    game.WaitFrames(20);
                else
                    game.Move(level, move == "R" ? Direction.Right : move == "L" ? Direction.Left : move == "U" ? Direction.Up : Direction.Down);
            }

            // Both coordinates are read in one game.Run, so they come from the same frame.
            Assert.Equal(new Vector2(x, y), game.Run(() => new Vector2(level.Player.ClientX, level.Player.ClientY)));
        }

        [Fact]
        public void IceCracksAtTheFirstTouchAndBreaksOnlyAtTheSecond()
        {
            Level level = game.ShowLevel(16, "## <> .. ii .. ##");
            game.Move(level, Direction.Right);
            // After the first push, exactly one Ice figure must still be on the board.
            game.WaitFrames(60);
            Assert.Single(game.Run(() => level.GetFiguresByType(FigureTypes.Ice).ToList()));

            game.Move(level, Direction.Right);
            // Only the LevelCompleteScreen shows that the second push broke the ice.
            game.WaitFor<LevelCompleteScreen>();
        }

        [Theory]
        [InlineData(@"## ## ## ##;## ss \# ##;## ## <> ##;## ## ## ##", Direction.Up, Direction.Right)]
        [InlineData(@"## ## ## ##;## #/ ss ##;## <> ## ##;## ## ## ##", Direction.Up, Direction.Left)]
        [InlineData(@"## ## ## ##;## ## <> ##;## ss /# ##;## ## ## ##", Direction.Down, Direction.Right)]
        [InlineData(@"## ## ## ##;## <> ## ##;## #\ ss ##;## ## ## ##", Direction.Down, Direction.Left)]
        public void AMirrorPassesAnOrbFromAboveOrBelowOnFromItsOwnCell(string rows, Direction move, Direction side)
        {
            Level level = game.ShowLevel(1, rows.Split(';'));
            game.Move(level, move);

            // The sensor must record exactly one touch, from the expected side.
            Assert.Equal(new[] { side }, game.Run(() => level.GetFiguresByType(FigureTypes.Sensor).Cast<Sensor>().Single().Touches.ToArray()));
        }

        [Fact]
        public void ATeleportOfTheNinthPairIsDrawn()
        {
            var map = new Map(1, 1, 1);
            map.Add(0, 0, "t9");
            Figure teleport = game.Run(() => LevelFactory.Create(game.Game, map).Figures[0, 0]);
            // The test passes if Load and Draw for pair 9 throw nothing; Draw sits between Begin
            // and End, as SpriteBatch requires.
            game.Run(() =>
            {
                var batch = new SpriteBatch(game.Game.GraphicsDevice);
                teleport.Load();
                batch.Begin();
                teleport.Draw(0, batch);
                batch.End();
            });
        }

        [Fact]
        public void TheExitStaysClosedUntilTheCoinsAreTaken()
        {
            // Row 1 holds the exit "[]" at x 1, the orb at x 2 and the coin "$$" at x 4.
            Level level = game.ShowLevel(9, "## ## ## ## ## ##", "## [] <> .. $$ ##", "## ## ## ## ## ##");
            game.Move(level, Direction.Left);
            // While the coin is still on the board, the closed exit keeps the orb at x 2.
            Assert.Equal(2, game.Run(() => level.Player.ClientX));

            // Going right takes the coin; coming back left then reaches the now open exit.
            game.Move(level, Direction.Right);
            game.Move(level, Direction.Left);
            game.WaitFor<LevelCompleteScreen>();
        }

        [Fact]
        public void ASensorIsDoneAfterFourSidesAndThenTheSensorGoalIsWon()
        {
            Level level = game.ShowLevel(4, "## ## ## ## ##", "## .. .. .. ##", "## .. ss .. ##", "## <> .. .. ##", "## ## ## ## ##");
            var sensor = game.Run(() => (Sensor)level.Figures[2, 2]);
            // Puts the player on the given cell, touches the sensor at (2,2) directly, and returns
            // whether the sensor is still active.
            Func<int, int, bool> touchFrom = (x, y) => game.Run(() =>
            {
                level.Player.ClientX = x;
                level.Player.ClientY = y;
                sensor.Touch(level.Player, 2, 2, true);
                return sensor.Active;
            });

            Assert.True(touchFrom(1, 2));
            Assert.True(touchFrom(3, 2));
            Assert.True(touchFrom(2, 1));
            // A second touch from the left adds nothing: after five touches the count is 4, and
            // the sensor closes only at the fourth new side, from below.
            Assert.True(touchFrom(1, 2));
            Assert.False(touchFrom(2, 3));
            Assert.Equal(4, sensor.Touches.Count);
            game.WaitFor<LevelCompleteScreen>();
        }

        [Fact]
        public void TheGridsEdgeNeverBlocksAMoveButLeavingItLoses()
        {
            Level level = game.ShowLevel(1, "<> ..");
            // All six values are read in one run, so each IsLose reading belongs to the CheckMove
            // just before it.
            bool[] answers = game.Run(() => new[]
            {
                level.IsLose,
                level.CanMove(level.Player, -1, 0, false),
                level.CheckMove(level.Player, 1, 0, false),
                level.IsLose,
                level.CheckMove(level.Player, -1, 0, false),
                level.IsLose
            });
            // CanMove allows a step off the grid at x -1, and CheckMove accepts it too, but only
            // that call sets IsLose.
            Assert.Equal(new[] { false, true, true, false, true, true }, answers);
        }

        [Fact]
        public void APinchScalesTheCameraByTheSpreadOfTheFingers()
        {
            var camera = new Camera2D(1f);
            // The fingers are 150 apart now and were 200 apart before their deltas (125 to 325),
            // so the zoom becomes 150 / 200 = 0.75.
            var pinch = new GestureSample(GestureType.Pinch, TimeSpan.Zero, new Vector2(150, 100), new Vector2(300, 100),
                                          new Vector2(25, 0), new Vector2(-25, 0));
            PinchZoom.ApplyPinchZoom(pinch, camera);

            Assert.Equal(0.75f, camera.Zoom, 4);
            // The expected position equals the fingers' midpoint (225, 100) times 0.25, that is,
            // one minus the new zoom.
            Assert.Equal(new Vector2(56.25f, 25f), camera.Position);
        }
    }
}
