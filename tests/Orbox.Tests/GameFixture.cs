using System;
using System.Collections.Concurrent;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using OrboxC.Core.Entities;
using OrboxC.Core.Entities.GameModels.Redirects;
using OrboxC.Core.ScreenManager;
using OrboxC.Level;
using OrboxCWP7.Android;
using Xunit;

namespace Orbox.Tests
{
    /// <summary>
    /// Runs the game as Activity1 starts it, on a thread of its own, which is MonoGame's UI thread.
    /// Tests hand work to that thread and wait for frames; the player's progress goes to a
    /// temporary HOME.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly List<Action> script = new List<Action>();
        private readonly string home;
        private long frames;

        public GameFixture()
        {
            home = Path.Combine(Path.GetTempPath(), "orbox-tests-" + Guid.NewGuid().ToString("N"));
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

        public void Dispose()
        {
            Directory.Delete(home, true);
        }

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

        public GameScreen Top
        {
            get { return Screens.Last(); }
        }

        /// <summary>
        /// Leaves the backdrop and the main menu, then shows the screen on top of them. A first
        /// tap off every button lets the screen see a finger lift, as it must before it counts one.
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
            Tap(20, 20);
        }

        /// <summary>
        /// A level built by LevelFactory from rows of map codes, shown on its own.
        /// </summary>
        public Level ShowLevel(int goal, params string[] rows)
        {
            string[][] cells = rows.Select(row => row.Split(' ')).ToArray();
            var map = new Map(cells.Max(row => row.Length), cells.Length, goal);
            for (int y = 0; y < cells.Length; y++)
                for (int x = 0; x < cells[y].Length; x++)
                    map.Add(x, y, cells[y][x]);
            Level level = Run(() => LevelFactory.Create(Game, map));
            Show(level);
            return level;
        }

        /// <summary>
        /// Moves the orb and waits until it has stood still for a while.
        /// </summary>
        public void Move(Level level, Direction direction)
        {
            Run(() => level.Player.Move(direction));
            WaitUntil(() => level.Player.IsStopped);
            WaitFrames(30);
        }

        /// <summary>
        /// Runs one step a frame on the game's thread and waits until the last has run.
        /// </summary>
        public void Script(params Action[] steps)
        {
            Run(() => script.AddRange(steps));
            WaitUntil(() => script.Count == 0);
            WaitFrames(2);
        }

        /// <summary>
        /// A finger down for two frames after eight without one, which a screen that has seen a
        /// finger lift counts once.
        /// </summary>
        public void Tap(float x, float y)
        {
            var position = new Vector2(x, y);
            Action wait = () => { };
            Script(wait, wait, wait, wait, wait, wait, wait, wait,
                   () => TouchScreen.Down(position), wait, () => TouchScreen.Up(position));
        }

        /// <summary>
        /// What the game prints on standard output while the action runs.
        /// </summary>
        public string Output(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public void Drag(Vector2 from, Vector2 to)
        {
            Script(() => TouchScreen.Down(from),
                   () => TouchScreen.Move(Vector2.Lerp(from, to, 0.25f)),
                   () => TouchScreen.Move(Vector2.Lerp(from, to, 0.5f)),
                   () => TouchScreen.Move(Vector2.Lerp(from, to, 0.75f)),
                   () => TouchScreen.Move(to),
                   () => TouchScreen.Up(to));
        }

        /// <summary>
        /// The keys that MonoGame's keyboard reports as down.
        /// </summary>
        public List<Keys> Keys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>
        /// The phone's back key: Escape down for one frame.
        /// </summary>
        public void PressBack()
        {
            Script(() => Keys.Add(Microsoft.Xna.Framework.Input.Keys.Escape),
                   () => Keys.Remove(Microsoft.Xna.Framework.Input.Keys.Escape));
        }

        public void WaitFor<T>()
        {
            WaitUntil(() => ScreenManager.GetScreens().Last() is T);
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
                if (fixture.script.Count > 0)
                {
                    fixture.script[0]();
                    fixture.script.RemoveAt(0);
                }
                Interlocked.Increment(ref fixture.frames);
            }
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
