/*
 * Base class for screens run by ScreenManager. It holds transition state, touch-input detection, a
 * list of buttons and static background-music control. Each frame, Update moves TransitionPosition
 * between 1 (off) and 0 (on), sets ScreenState from it, and removes the screen once an exit
 * transition finishes. HandleInput turns touch-panel states into one TouchDetected flag and a
 * position, which it passes to the buttons in Links. The music methods share the static Sound,
 * soundIndex and isStopped fields with a MediaPlayer state handler that cycles through three
 * tracks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using OrboxC.Core.Entities;
using OrboxB.Core.Components;

namespace OrboxC.Core.ScreenManager
{
    public abstract class GameScreen
    {
        /// <summary>
        /// The length of the touch-state history in _state. Slot 0 holds the current frame and
        /// slots 1 to 7 hold earlier frames.
        /// </summary>
        private const int _stateSense = 8;
        public static Song[] Sound = new Song[3];
        public static GameState GameState;
        private bool isPopup;
        private ScreenState screenState;
        private bool isExiting;
        private bool otherScreenHasFocus;
        private ScreenManager screenManager;
        private List<Button> buttons;
        private bool loadComplete = false;

        protected bool TouchDetected;
        protected Vector2 TouchPosition;
        private TimeSpan transitionOnTime = TimeSpan.Zero;
        private TimeSpan transitionOffTime = TimeSpan.Zero;
        /// <summary>
        /// The position starts at 1, fully off, so a new screen transitions on over
        /// TransitionOnTime.
        /// </summary>
        private float transitionPosition = 1f;
        private static int soundIndex = 0;

        private TouchLocationState[] _state = new TouchLocationState[_stateSense];

        /// <summary>
        /// Chooses how HandleInput detects a touch. True reports a Pressed touch at once. False
        /// waits for a Moved touch that follows a recent release.
        /// </summary>
        protected bool _simpleInput;

        public static Settings Settings;
        public static bool IsTrial { get { return true; } }

        public GameScreen()
        {
            buttons = new List<Button>();
        }
        public bool IsPopup
        {
            get { return isPopup; }
            protected set { isPopup = value; }
        }
        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }
        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }
        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }
        public byte TransitionAlpha
        {
            // This is the inverse of TransitionPosition scaled to a byte: 0 gives 255 and 1 gives
            // 0. A position of 0.5 gives 127, because the cast drops the fraction of 127.5.
            get { return (byte)(255 - (TransitionPosition * 255)); }
        }
        public ScreenState ScreenState
        {
            get { return screenState; }
            protected set { screenState = value; }
        }
        public bool IsExiting
        {
            get { return isExiting; }
            protected internal set { isExiting = value; }
        }
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (screenState == ScreenState.TransitionOn ||
                        screenState == ScreenState.Active);
            }
        }
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }
        public IList<Button> Links
        {
            get { return buttons; }
        }

        public virtual void LoadContent()
        {
            // Initialize runs only on the first call, even if LoadContent is called again.
            if (!loadComplete)
            {
                Initialize();
                loadComplete = true;
            }
        }
        protected virtual void Initialize()
        {
        }

        public virtual void UnloadContent()
        {
        }

        public void LoadTracks()
        {
            // ScreenManager must be assigned first. This must also run before PlayMusic,
            // PlayMusicResume or the state handler index into Sound.
            for (int i = 0; i < 3; i++)
            {
                Sound[i] = ScreenManager.Game.Content.Load<Song>(
                    string.Format(@"sounds\music\track{0}", i + 1)
                    );
            }
        }

        static GameScreen()
        {
            MediaPlayer.MediaStateChanged += MediaPlayerMediaStateChanged;
        }

        public static void PlayMusic()
        {
            // Settings must be assigned before this runs. With sound on, a paused player resumes
            // its song and any other state starts track 1. With sound off, playback is paused.
            if (MediaPlayer.GameHasControl)
            {
                if (Settings.Sound)
                {
                    if (MediaPlayer.State != MediaState.Paused)
                    {
                        MediaPlayer.Play(Sound[0]);
                    }
                    else
                    {
                        MediaPlayer.Resume();
                    }
                }
                else
                {
                    MediaPlayer.Pause();
                }
            }
        }

        public static void PlayMusicResume()
        {
            if (Settings.Sound && MediaPlayer.GameHasControl)
            {
                MediaPlayer.Play(Sound[soundIndex]);
            }
        }

        private static bool isStopped = false;

        public static void StopMusic()
        {
            if (MediaPlayer.GameHasControl)
            {
                // The flag is set before Pause so that the state handler, which sees the resulting
                // Paused state, skips starting the next track and then clears the flag.
                isStopped = true;
                MediaPlayer.Pause();
            }
        }

        static void MediaPlayerMediaStateChanged(object sender, EventArgs e)
        {
            if (MediaPlayer.GameHasControl && MediaPlayer.State == MediaState.Paused)
            {
                // A pause not flagged by StopMusic starts Sound[soundIndex] and advances the index
                // through 0, 1, 2 and back to 0.
                if (!isStopped)
                {
                    MediaPlayer.Play(Sound[soundIndex]);
                    soundIndex++;
                    if (soundIndex > 2)
                        soundIndex = 0;
                }
                isStopped = false;
            }
        }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus,
                                   bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (isExiting)
            {
                screenState = ScreenState.TransitionOff;

                // UpdateTransition returns false once the position reaches 1, and only then is the
                // screen removed.
                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                // A covered screen moves toward 1 like an exiting one, but it stays in the manager
                // and becomes Hidden when it gets there.
                if(UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    screenState = ScreenState.TransitionOff;
                    return;
                }
                screenState = ScreenState.Hidden;
            }
            else
            {
                if (UpdateTransition(gameTime, transitionOnTime, -1))
                {
                    screenState = ScreenState.TransitionOn;
                }
                else
                {
                    screenState = ScreenState.Active;
                }
            }
        }
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float transitionDelta;
            if (time == TimeSpan.Zero)
                transitionDelta = 1.0f;
            else
                transitionDelta = (float)
                    (gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            transitionPosition += transitionDelta * direction;

            if ((transitionPosition <= 0) ||
                (transitionPosition >= 1))
            {
                // Clamping keeps the position within 0 to 1 after an overshoot, and returning
                // false tells the caller the transition is done.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }

            return true;
        }
        public virtual void HandleInput(InputState input)
        {
            var state = TouchPanel.GetState();
            TouchDetected = false;
            TouchPosition = Vector2.Zero;

            foreach (var touch in state)
            {
                // When several touches arrive in one frame, each one overwrites slot 0 (and, in
                // the Moved branch, TouchDetected), so the last touch decides.
                _state[0] = touch.State;
                switch (touch.State)
                {
                    case TouchLocationState.Pressed:
                        if (_simpleInput)
                        {
                            TouchDetected = true;
                            TouchPosition = Vector2.Transform(touch.Position,
                                                              ScreenManager.InputScale);
                        }
                        break;
                    case TouchLocationState.Moved:
                        if (!_simpleInput)
                        {
                            int counter = 0;
                            // Scans back from the previous frame, counting Released entries until
                            // it meets a Pressed one. For example, the history Released, Released,
                            // Pressed gives 2 and a detection. Seven Released entries in a row
                            // give 7, and there is no detection.
                            for (int i = 1; i < _stateSense; i++)
                            {
                                if (_state[i] == TouchLocationState.Released)
                                    counter++;
                                else if (_state[i] == TouchLocationState.Pressed)
                                    break;
                            }

                            TouchDetected = counter > 0 && counter <= _stateSense - 2;
                            TouchPosition = Vector2.Transform(touch.Position,
                                                              ScreenManager.InputScale);
                        }
                        break;
                    default:
                        break;
                }
            }

            // The history shifts by one slot after the touches are read. Slot 0 is not cleared, so
            // in frames without touches its last value keeps being copied on.
            for (int i = _stateSense - 1; i > 0; i--)
                _state[i] = _state[i - 1];

            // Buttons receive input only in frames where a touch was detected, at the position
            // scaled by ScreenManager.InputScale.
            if (TouchDetected)
            {
                foreach (var button in Links)
                    button.HandleInput(ScreenManager, TouchPosition);
            }
        }
        public virtual void Draw(GameTime gameTime)
        {
            foreach (var link in Links)
                link.Draw(ScreenManager);
        }

        public virtual void ExitScreen()
        {
            // Without an off-transition the screen is removed at once. Otherwise Update runs the
            // transition and removes the screen when it is done.
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                isExiting = true;
            }
        }
    }
}
