/*
 * Reads the level maps and sets up the level collection on a worker thread while showing a
 * progress bar that fills on a timer. Each Update waits briefly for the thread to end. When it has
 * ended, the screen either asks through a popup whether to stop music already playing or goes
 * straight on. Either way it exits, opens the main menu and resets the game's elapsed time.
 */
using OrboxB.Core.Components;
using OrboxC.Core.Entities;
using OrboxC.Core.ScreenManager;
using OrboxC.Level;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;
using System;
using Microsoft.Xna.Framework.Input.Touch;
using OrboxC.Core.Components;
using System.Xml.Serialization;

namespace OrboxGame
{
    class LoadingScreen : GameScreen
    {
        #region Properties
        private Thread backgroundThread;

        Texture2D _progressSprite;
        Texture2D _progressLoadSprite;
        Texture2D _loadingSprite;
        private Vector2 _positionProgress;
        private Vector2 _positionProgressFill;
        private float _width;
        #endregion

        /// <summary>
        /// Constructor  
        /// </summary>
        public LoadingScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        /// <summary>
        /// Runs on the worker thread; setting GameState to Active here is what hides the progress
        /// bar in Draw.
        /// </summary>
        void BackgroundLoadContent()
        {
            var maps = MapReader.Load(ScreenManager.Game.Content);
            LevelCollection.Init(this.ScreenManager, maps);

            GameState = GameState.Active;
        }

        public override void LoadContent()
        {
            _loadingSprite = ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\loading");
            _progressSprite = ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\preloader");
            _progressLoadSprite = ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\preloader_fill");
            GameState = GameState.Loading;
            // The null check keeps a repeated LoadContent from starting a second worker while one
            // is still running or pending.
            if (backgroundThread == null)
            {
                backgroundThread = new Thread(BackgroundLoadContent);
                backgroundThread.Start();
            }
            base.LoadContent();
            _positionProgress = new Vector2(270, 300);
            _positionProgressFill = new Vector2(243, 283);
            _width = 0.08f;

        }


        public override void Update(GameTime gameTime,
                                    bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
        {
            // The bar is driven by frame count, not by actual progress: starting at 0.08, it
            // reaches the 1.0 clamp after about (1 − 0.08) / 0.003 ≈ 307 updates.
            _width += 0.003f;
            if (_width > 1.0f)
            {
                _width = 1;
            }
            // Join(10) blocks this frame for up to 10 ms and returns true once the worker has
            // finished. Nulling the field afterwards makes this branch run only once.
            if (backgroundThread != null && backgroundThread.Join(10))
            {
                backgroundThread = null;
                // When the game does not control media playback, the player chooses through the
                // popup; a true result stops the current music before the main menu opens.
                if (!Microsoft.Xna.Framework.Media.MediaPlayer.GameHasControl)
                {
                    ScreenManager.AddScreen(new Popup((result) =>
                   {
                       if (result.Result)
                       {
                           Microsoft.Xna.Framework.Media.MediaPlayer.Stop();
                       }

                       ExitScreen();
                       ScreenManager.AddScreen(new MainMenuScreen());
                       // Resets elapsed time so the next update does not try to catch up on the
                       // time spent loading.
                       ScreenManager.Game.ResetElapsedTime();
                   }, PopupState.Sound));
                }
                else
                {
                    ExitScreen();
                    ScreenManager.AddScreen(new MainMenuScreen());
                    ScreenManager.Game.ResetElapsedTime();
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(GameTime gameTime)
        {

            base.Draw(gameTime);
            if (GameState == GameState.Loading)
            {

                SpriteBatch batch = ScreenManager.SpriteBatch;
                batch.Draw(_progressSprite, _positionProgress, Color.White);
                if (_progressLoadSprite != null)
                {
                    // The source rectangle clips the fill sprite to _width × 300 pixels starting
                    // at x = 1, so a _width of 0.5 shows 150 pixels.
                    batch.Draw(_progressLoadSprite, _positionProgressFill, new Rectangle(1, 0, (int)(_width * 300), _progressLoadSprite.Height), Color.White);
                }
                batch.Draw(this._loadingSprite, new Vector2(295, 240), Color.White);


            }

        }


    }
}
