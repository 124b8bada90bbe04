using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using OrboxC.Core.ScreenManager;
using OrboxCWP7.Android;
using Xunit;

namespace Orbox.Tests
{
    /// <summary>
    /// Runs the game as Activity1 starts it, on a thread of its own, which is MonoGame's UI thread.
    /// Tests hand work to that thread and wait for frames; the player's progress goes to a
    /// temporary HOME.
    /// </summary>
    public sealed class GameFixture
    {
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private long frames;

        public GameFixture()
        {
            string home = Path.Combine(Path.GetTempPath(), "orbox-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);

            var thread = new Thread(() =>
            {
                var activity = new Activity1();
                Microsoft.Xna.Framework.Game.Activity = activity;
                Game = new OrboxGame.OrboxGame();
                activity.SetContentView(Game.Window);
                Game.Components.Add(new Pump(this));
                Game.Run();
            });
            thread.IsBackground = true;
            thread.Start();
            WaitUntil(() => ScreenManager.GetScreens().Any(screen => screen.GetType().Name == "MainMenuScreen"), 60);
            MainMenu = Screens.Last();
        }

        public OrboxGame.OrboxGame Game { get; private set; }

        public GameScreen MainMenu { get; private set; }

        public ScreenManager ScreenManager
        {
            get { return Game.Components.OfType<ScreenManager>().Single(); }
        }

        public TouchScreen TouchScreen
        {
            get { return Game.Components.OfType<TouchScreen>().Single(); }
        }

        public GameScreen[] Screens
        {
            get { return Run(() => ScreenManager.GetScreens()); }
        }

        /// <summary>
        /// Runs f on the game's thread between two frames.
        /// </summary>
        public T Run<T>(Func<T> f)
        {
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { result = f(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the game's thread did not answer");
            }
            if (error != null)
                throw new AggregateException(error);
            return result;
        }

        public void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        public void WaitFrames(int count)
        {
            long end = Interlocked.Read(ref frames) + count;
            WaitUntil(() => Interlocked.Read(ref frames) >= end, 30);
        }

        /// <summary>
        /// Checks the condition on the game's thread once a frame until it holds.
        /// </summary>
        public void WaitUntil(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!(Game != null && Run(condition)))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(Game == null ? 100 : 15);
            }
        }

        /// <summary>
        /// Leaves the backdrop and the main menu, then shows the screen on top of them.
        /// </summary>
        public void Show(GameScreen screen)
        {
            Run(() =>
            {
                foreach (GameScreen other in ScreenManager.GetScreens().Skip(2))
                    ScreenManager.RemoveScreen(other);
                if (screen != null)
                    ScreenManager.AddScreen(screen);
            });
            WaitFrames(2);
        }

        /// <summary>
        /// A finger on the screen for a few frames.
        /// </summary>
        public void Tap(float x, float y)
        {
            var position = new Vector2(x, y);
            Run(() => TouchScreen.Down(position));
            WaitFrames(3);
            Run(() => TouchScreen.Up(position));
            WaitFrames(3);
        }

        public void Drag(Vector2 from, Vector2 to)
        {
            Run(() => TouchScreen.Down(from));
            WaitFrames(1);
            for (int step = 1; step <= 4; step++)
            {
                Vector2 position = Vector2.Lerp(from, to, step / 4f);
                Run(() => TouchScreen.Move(position));
                WaitFrames(1);
            }
            Run(() => TouchScreen.Up(to));
            WaitFrames(2);
        }

        private sealed class Pump : GameComponent
        {
            private readonly GameFixture fixture;

            public Pump(GameFixture fixture) : base(fixture.Game)
            {
                this.fixture = fixture;
                UpdateOrder = -2;
            }

            public override void Update(GameTime gameTime)
            {
                Action action;
                while (fixture.work.TryTake(out action))
                    action();
                Interlocked.Increment(ref fixture.frames);
            }
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
