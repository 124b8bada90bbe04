/*
 * Drives the menus, the level selection, the dialogs and the trial by tapping fixed screen points
 * through the shared GameFixture, then checks which screen ends on top. Tests that depend on which
 * levels are open first replace GameScreen.Settings. Where a tap toggles shared state, as the
 * sound button does, the test taps again to undo it.
 */
using System.Linq;
using OrboxB.Core.Components;
using OrboxC.Core.Entities;
using OrboxC.Core.Entities.GameModels.Redirects;
using OrboxC.Core.ScreenManager;
using Xunit;

namespace Orbox.Tests
{
    /// <summary>
    /// The menus, the level selection, the dialogs and the trial, played by tapping.
    /// </summary>
    [Collection("Game")]
    public class ScreenTests
    {
        private readonly GameFixture game;

        public ScreenTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Shorthand for the level collection shared by the whole game.
        /// </summary>
        private LevelCollection Levels
        {
            get { return LevelCollection.Current; }
        }

        [Fact]
        public void StartGameOpensTheLevelSelection()
        {
            game.Show(null);
            game.Tap(400, 180);
            Assert.IsType<SelectLevelScreen>(game.Top);
        }

        [Fact]
        public void TheSoundButtonSwitchesTheSoundAndItsIcon()
        {
            game.Show(null);
            bool sound = GameScreen.Settings.Sound;
            // The fourth link of the main menu is the sound button, whose texture shows the
            // current state.
            var button = (ImageButton)game.MainMenu.Links[3];

            game.Tap(400, 250);
            Assert.Equal(!sound, GameScreen.Settings.Sound);
            Assert.Equal(sound ? "images\\mainMenu\\sndOff" : "images\\mainMenu\\sndOn", button.Texture.Name);

            // A second tap restores the sound setting that the shared fixture had before.
            game.Tap(400, 250);
            Assert.Equal(sound, GameScreen.Settings.Sound);
        }

        [Fact]
        public void ANewPlayerCanStartOnlyTheFirstLevel()
        {
            // With fresh settings only level 1 is open.
            game.Run(() => GameScreen.Settings = new Settings());
            game.Show(new SelectLevelScreen());

            // The second tile is locked, so the selection stays on top.
            game.Tap(280, 150);
            Assert.IsType<SelectLevelScreen>(game.Top);

            // Level 1 starts directly, without an instruction screen.
            game.Tap(170, 150);
            Assert.Same(game.Run(() => Levels.ActiveLevel), game.Top);
            Assert.Equal(1, game.Run(() => Levels.Number));
        }

        [Fact]
        public void AnOpenLevelStartsThroughItsInstructionScreen()
        {
            game.Run(() =>
            {
                GameScreen.Settings = new Settings();
                // A score stored for level 2 opens level 3, just as LastLevel does in the Settings
                // test.
                GameScreen.Settings[2].Value = 40;
            });
            game.Show(new SelectLevelScreen());

            game.Tap(390, 150);
            Assert.IsType<InstructionLevelScreen>(game.Top);

            // The tap on the instruction screen starts level 3 itself.
            game.Tap(400, 240);
            Assert.Same(game.Run(() => Levels.ActiveLevel), game.Top);
            Assert.Equal(3, game.Run(() => Levels.Number));
        }

        [Fact]
        public void BackToMainAndTheBackKeyLeaveTheLevelSelection()
        {
            game.Show(new SelectLevelScreen());
            game.Tap(100, 440);
            Assert.Same(game.MainMenu, game.Top);

            game.Show(new SelectLevelScreen());
            game.PressBack();
            Assert.Same(game.MainMenu, game.Top);
        }

        [Fact]
        public void NoKeepsTheLevelAndYesRestartsIt()
        {
            Level level = game.ShowLevel(1, "## ## ## ## ##", "## <> .. .. ##", "## ## ## ## ##");
            // The orb stops at x 3, before the wall.
            game.Move(level, Direction.Right);

            game.Tap(715, 320);
            Assert.IsType<Popup>(game.Top);
            // The popup's no button returns to the level, with the orb still at x 3.
            game.Tap(520, 295);
            Assert.Same(level, game.Top);
            Assert.Equal(3, game.Run(() => level.Player.ClientX));

            game.Tap(715, 320);
            game.Tap(280, 295);
            game.WaitFrames(3);
            Assert.Same(level, game.Top);
            Assert.Equal(1, game.Run(() => level.Player.ClientX));
            // Yes restarts the level: the orb is back at x 1, and the two steps of the earlier run
            // remain as the old path.
            Assert.Equal(2, game.Run(() => level.OldWayPoints.Count()));
        }

        [Theory]
        [InlineData(718, 370, "SelectLevelScreen")]
        [InlineData(715, 460, "MainMenuScreen")]
        [InlineData(0, 0, "MainMenuScreen")]
        public void LeavingTheLevelAsksFirst(int x, int y, string screen)
        {
            Level level = game.ShowLevel(1, "## ## ## ##", "## <> .. ##", "## ## ## ##");
            // The x 0 case leaves by the Back key instead of a tap on a leave button.
            if (x == 0)
            {
                game.PressBack();
                game.Tap(20, 20);
            }
            else
            {
                game.Tap(x, y);
            }
            Assert.IsType<Popup>(game.Top);

            // The popup's yes button leaves the level for the expected screen and removes the
            // level from the screen list.
            game.Tap(280, 295);
            Assert.Equal(screen, game.Top.GetType().Name);
            Assert.DoesNotContain(level, game.Screens);
        }

        [Fact]
        public void AfterTheLastLevelTheTrialShowsTheBuyScreen()
        {
            game.Run(() => Levels.Switch(Levels.Count));
            game.Show(game.Run(() => Levels.ActiveLevel));
            // Next after the last level opens the completion screen instead of another level.
            game.Run(() => Levels.Next());
            Assert.IsType<GameCompleteScreen>(game.Top);

            game.Tap(20, 20);
            // The buy tap writes a browser request to the output.
            Assert.StartsWith("VIEW http", game.Output(() => game.Tap(540, 430)));
            game.Tap(265, 435);
            Assert.Same(game.MainMenu, game.Top);

            game.Show(new GameCompleteScreen());
            game.PressBack();
            Assert.Same(game.MainMenu, game.Top);
        }
    }
}
