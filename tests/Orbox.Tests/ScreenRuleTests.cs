/*
 * Checks the rules under the screens: Settings defaults and their round trip through Storage, the
 * Popup's yes and no answers, the page limits of LevelChoice, shared background textures surviving
 * a level's Dispose, new-press detection in InputState, and the trial cap on loaded maps. The
 * trial test replaces MapReader's importer with a stub that offers twenty levels. It puts that
 * static and InstructionLevelScreen.Screens back in a finally block, so later tests in the shared
 * collection see the originals.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using OrboxB.Core.Components;
using OrboxC.Core.Components;
using OrboxC.Core.Entities;
using OrboxC.Core.ScreenManager;
using OrboxC.Level;
using Xunit;

namespace Orbox.Tests
{
    /// <summary>
    /// The rules the screens rest on.
    /// </summary>
    [Collection("Game")]
    public class ScreenRuleTests
    {
        private readonly GameFixture game;

        public ScreenRuleTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void SettingsKeepEachWonLevelAndOpenTheNextOne()
        {
            var settings = new Settings();
            Assert.True(settings.Sound);
            Assert.Equal(1, settings.LastLevel);

            // Reading level 2 creates its entry; a second read gives the same object, and
            // LastLevel goes from 1 to 3.
            LevelSetting entry = settings[2];
            Assert.Same(entry, settings[2]);
            Assert.Equal(0, entry.Value);
            Assert.Equal(3, settings.LastLevel);

            entry.Value = 70;
            settings.Sound = false;
            // The save and load round trip keeps Sound off, only the level 2 entry with its 70,
            // and LastLevel 3.
            Settings loaded = game.Run(() =>
            {
                Storage.Instance.Save(settings);
                return Storage.Instance.Load<Settings>();
            });
            Assert.False(loaded.Sound);
            Assert.Equal(new[] { 2 }, loaded.Levels.Select(item => item.Level));
            Assert.Equal(70, loaded[2].Value);
            Assert.Equal(3, loaded.LastLevel);
        }

        [Theory]
        [InlineData(280, 295, true)]
        [InlineData(520, 295, false)]
        [InlineData(0, 0, false)]
        public void APopupClosesAndAnswersYesOrNo(int x, int y, bool yes)
        {
            Popup answered = null;
            // The callback receives the popup itself, so the test can check which popup answered.
            var popup = new Popup(result => answered = result, PopupState.Restart);
            game.Show(popup);
            // The x 0 case presses Back instead of tapping and must answer no.
            if (x == 0)
                game.PressBack();
            else
                game.Tap(x, y);

            Assert.Same(popup, answered);
            Assert.Equal(yes, popup.Result);
            // Whatever the answer, the popup has left the screen list.
            Assert.DoesNotContain(popup, game.Screens);
        }

        [Fact]
        public void LevelChoiceTurnsPagesWithinTheFirstAndTheLast()
        {
            game.Show(null);
            var choice = new LevelChoice();
            game.Run(() => choice.LoadContent(game.ScreenManager, 2));
            // Drags from x 550 to the target, calls Update twenty times, then reads the horizontal
            // position.
            Func<Vector2, float> dragTo = x =>
            {
                game.Drag(new Vector2(550, 120), x);
                return game.Run(() =>
                {
                    for (int frame = 0; frame < 20; frame++)
                        choice.Update();
                    return choice.Position.X;
                });
            };
            var left = new Vector2(250, 120);
            var right = new Vector2(750, 120);

            // The first left drag moves one page to -550; a second one stays there, the last page.
            // The right drags return to 0 and then stay at the first page.
            Assert.Equal(-550, dragTo(left));
            Assert.Equal(-550, dragTo(left));
            Assert.Equal(0, dragTo(right));
            Assert.Equal(0, dragTo(right));
        }

        [Fact]
        public void ADisposedLevelLeavesTheSharedBackgroundsToTheOtherScreens()
        {
            Level level = game.ShowLevel(1, "<> ..");
            bool[] disposed = game.Run(() =>
            {
                game.ScreenManager.RemoveScreen(level);
                level.Dispose();
                // ContentManager caches assets by name, so these loads return the same textures
                // the level used; any that the level disposed would show IsDisposed true.
                return Enumerable.Range(1, 12)
                    .Select(n => game.Game.Content.Load<Texture2D>(@"images\backgrounds\back" + n).IsDisposed).ToArray();
            });
            Assert.DoesNotContain(true, disposed);
        }

        [Fact]
        public void TheBackKeyIsANewPressOnlyOnTheFrameItGoesDown()
        {
            var input = new InputState();
            bool[] presses = game.Run(() =>
            {
                // Escape, held in the fixture's key set, counts as the Back button here.
                game.Keys.Add(Keys.Escape);
                input.Update();
                bool down = input.IsNewButtonPress(Buttons.Back);
                input.Update();
                bool held = input.IsNewButtonPress(Buttons.Back);
                game.Keys.Remove(Keys.Escape);
                input.Update();
                return new[] { down, held, input.IsNewButtonPress(Buttons.Back) };
            });
            // The press is new only on the first update; holding the key and then releasing it
            // give false.
            Assert.Equal(new[] { true, false, false }, presses);
        }

        [Fact]
        public void TheTrialLoadsAtMostFifteenLevels()
        {
            IMapImporter importer = MapReader.MapImporter;
            // Both statics are saved so the finally block can restore them after MapReader.Load.
            var screens = InstructionLevelScreen.Screens;
            MapReader.MapImporter = new TwentyLevels();
            try
            {
                // Twenty level names are offered, and the result holds 15 maps.
                Assert.Equal(15, MapReader.Load(null).Count);
            }
            finally
            {
                MapReader.MapImporter = importer;
                InstructionLevelScreen.Screens = screens;
            }
        }

        /// <summary>
        /// Gives a 1 by 1 map for any file name and lists level1 to level20.
        /// </summary>
        private class TwentyLevels : IMapImporter
        {
            public Map Load(string file, ContentManager content)
            {
                return new Map(1, 1, 1);
            }

            public Levels LoadLevels(ContentManager content)
            {
                return new Levels { Files = Enumerable.Range(1, 20).Select(n => "level" + n).ToList() };
            }
        }
    }
}
