/*
 * Main menu screen that builds its buttons, wires each one's Selected event to a handler and
 * manages the menu music. LoadContent creates start, sound, exit and two social buttons and adds
 * them to Links. It starts the menu song when sound is on and the game controls the media player,
 * and adds a buy button in trial mode. The sound button toggles the shared Settings.Sound flag and
 * swaps its texture. The social and buy handlers open web pages through Activity1.ToUrl, which
 * needs Game.Activity to be that activity.
 */
using System;
using OrboxB.Core.Components;
using OrboxC.Core.ScreenManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using OrboxCWP7.Android;

namespace OrboxGame
{
    class MainMenuScreen : GameScreen
    {
        /// <summary>
        /// Created only in trial mode, so it stays null otherwise.
        /// </summary>
        private ImageButton _buy;
        private Song _song;
        /// <summary>
        /// Both sound textures are kept so the toggle can swap them without reloading.
        /// </summary>
        private Texture2D _soundOff;
        private Texture2D _soundOn;
        private MainMenuButton _btnSound;

        ///<summary>
        /// Choose action for main menu
        /// </summary>
        public MainMenuScreen()
        {
        }

        /// <summary>
        /// Load graphics content for the main menu screen
        /// </summary>
        public override void LoadContent()
        {
            // Start game button
            var startGameBttn = new MainMenuButton(ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\startGame"), 200, 100, new Rectangle(200, 150, 400, 60));
            _soundOff = ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\sndOff");
            _soundOn = ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\sndOn");
            // The starting texture mirrors the saved sound setting.
            _btnSound = new MainMenuButton(Settings.Sound ? _soundOn : _soundOff, 200, 170, new Rectangle(200, 220, 400, 60));

            // Exit game button
            var exitBttn = new MainMenuButton(ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\exit"), 200, 240,
                     new Rectangle(200, 290, 400, 60));

            // Facebook button
            var fbButton = new MainMenuButton(ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\fb"), 380, 370, new Rectangle(380, 360, 50, 100));
            // Twitter button
            var twButton = new MainMenuButton(ScreenManager.Game.Content.Load<Texture2D>("images\\mainMenu\\tw"), 450, 370, new Rectangle(450, 360, 50, 100));

            // Hook events
            startGameBttn.Selected += startGame_Selected;
            fbButton.Selected += fbBttn_Selected;
            twButton.Selected += twBttn_Selected;
            _btnSound.Selected += btnSound_Selected;
            exitBttn.Selected += exit_Selected;

            // Add new buttons to link list
            Links.Add(startGameBttn);
            Links.Add(fbButton);
            Links.Add(twButton);
            Links.Add(_btnSound);
            Links.Add(exitBttn);

            _song = ScreenManager.Game.Content.Load<Song>("sounds/music/mainmenu");
            // Music starts only when sound is on and the game currently has control of the media
            // player.
            if (Settings.Sound && (MediaPlayer.GameHasControl))
            {
                MediaPlayer.Play(_song);
            }
            LoadTracks();
            // The buy button is added only in trial mode, and it comes after all the other links.
            if (IsTrial)
            {
                _buy = new ImageButton(ScreenManager.Game.Content.Load<Texture2D>("screens/buyScreen/buyGame"), 600, 300);
                _buy.Selected += BuySelected;
                Links.Add(_buy);
            }
            base.LoadContent();
        }

        /// <summary>
        /// The cast assumes Game.Activity is the Activity1 set in OnCreate.
        /// </summary>
        protected void BuySelected(Object sender, EventArgs e)
        {
            ((Activity1)Microsoft.Xna.Framework.Game.Activity).ToUrl("http://game-shop.example/full");
        }

        #region Input

        public override void HandleInput(InputState input)
        {
            // Back closes the whole game from the main menu.
            if (input.IsNewButtonPress(Buttons.Back))
            {
                ScreenManager.Game.Exit();
            }

            base.HandleInput(input);
        }

        #endregion

        #region Handlers

        private void btnSound_Selected(object sender, EventArgs e)
        {
            // Without media player control the press is ignored, and neither the setting nor the
            // icon changes.
            if (!MediaPlayer.GameHasControl)
                return;
            // The shared setting is flipped first so the branch below picks the texture and music
            // from its new value.
            Settings.Sound = !Settings.Sound;
            if (Settings.Sound)
            {
                _btnSound.Texture = _soundOn;
                MediaPlayer.Play(_song);
            }
            else
            {
                _btnSound.Texture = _soundOff;
                StopMusic();
            }

        }

        void exit_Selected(object sender, EventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        void rateUs_Selected(object sender, EventArgs e)
        {
        }

        void fbBttn_Selected(object sender, EventArgs e)
        {
            ((Activity1)Microsoft.Xna.Framework.Game.Activity).ToUrl("http://www.facebook.com/OrboxGame");
        }

        void twBttn_Selected(object sender, EventArgs e)
        {
            ((Activity1)Microsoft.Xna.Framework.Game.Activity).ToUrl("https://twitter.com/CalroTo");
        }

        void startGame_Selected(object sender, EventArgs e)
        {
            // Pushes the level selection screen over this one, then calls PlayMusic.
            ScreenManager.AddScreen(new SelectLevelScreen());
            PlayMusic();
        }

        #endregion
    }
}
