/*
 * Game root that loads the saved settings, configures a fullscreen landscape back buffer at 30
 * updates per second, and registers the screen manager with its first two screens. The settings go
 * into the static GameScreen.Settings before any screen exists. Exiting the game ends the whole
 * process.
 */
using System;
using OrboxC.Core.Entities;
using OrboxC.Core.ScreenManager;
using OrboxC.Core.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace OrboxGame
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class OrboxGame : Game
    {
        readonly GraphicsDeviceManager _graphics;
        readonly ScreenManager _screenManager;

        ///<summary>
        /// Main class for game
        /// </summary>
        public OrboxGame()
        {
            _graphics = new GraphicsDeviceManager(this);
            GameScreen.Settings = Storage.Instance.Load<Settings>();
            _graphics.SynchronizeWithVerticalRetrace = false;
            _graphics.PreferredBackBufferFormat = SurfaceFormat.Color;
            Content.RootDirectory = "Content";
            _graphics.IsFullScreen = true;
            // Swaps width and height when the preferred buffer is portrait, e.g. 480x800 becomes
            // 800x480.
            if (_graphics.PreferredBackBufferWidth < _graphics.PreferredBackBufferHeight)
            {
                var height = _graphics.PreferredBackBufferHeight;
                _graphics.PreferredBackBufferHeight = _graphics.PreferredBackBufferWidth;
                _graphics.PreferredBackBufferWidth = height;
            }
            TargetElapsedTime = TimeSpan.FromSeconds(1.0 / 30); //30 FPS
            _screenManager = new ScreenManager(this, _graphics);
            // Add the screen manager component
            Components.Add(_screenManager);

            // Add the background menu screen
            _screenManager.AddScreen(new BackgroundScreen());

            // Add the loading screen
            _screenManager.AddScreen(new LoadingScreen());

            // The touch panel reports only these four gesture kinds.
            TouchPanel.EnabledGestures =
                GestureType.DragComplete |
                GestureType.HorizontalDrag |
                GestureType.Pinch |
                GestureType.VerticalDrag;

            Exiting += OrboxGame_Exiting;
        }

        void OrboxGame_Exiting(object sender, EventArgs e)
        {
            // Ends the process with exit code 0 as soon as the game starts exiting.
            Environment.Exit(0);
        }

    }
}
