using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using OrboxB.Core.Components;
using OrboxC.Core.Entities;

namespace OrboxC.Core.ScreenManager
{
    /// <summary>
    /// Yes/no dialog over the screen beneath, asking the question of its PopupState. A tap on
    /// either button, or the back key for no, closes it and calls back with Result set; the caller
    /// decides what follows.
    /// </summary>
    public class Popup : GameScreen
    {
        /// <summary>
        /// Indexed by PopupState: Restart, Select, Sound.
        /// </summary>
        private static readonly string[] Questions =
        {
            "Restart the level?",
            "Leave the level?",
            "Stop the music that is playing?"
        };

        private readonly Action<Popup> _callback;
        private readonly PopupState _state;
        private Texture2D _dialog;

        public Popup(Action<Popup> callback, PopupState state)
        {
            IsPopup = true;
            _callback = callback;
            _state = state;
        }

        /// <summary>
        /// True when the player answered yes.
        /// </summary>
        public bool Result { get; private set; }

        public override void LoadContent()
        {
            var content = ScreenManager.Game.Content;
            _dialog = content.Load<Texture2D>("images\\popup\\dialog");

            var yes = new ImageButton(content.Load<Texture2D>("images\\popup\\yes"), "Yes", 220, 270);
            yes.Selected += (sender, e) => Close(true);
            Links.Add(yes);

            var no = new ImageButton(content.Load<Texture2D>("images\\popup\\no"), "No", 460, 270);
            no.Selected += (sender, e) => Close(false);
            Links.Add(no);

            base.LoadContent();
        }

        private void Close(bool result)
        {
            Result = result;
            ExitScreen();
            _callback(this);
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsNewButtonPress(Buttons.Back))
            {
                Close(false);
                return;
            }

            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch batch = ScreenManager.SpriteBatch;
            ScreenManager.FadeBackBufferToBlack(0.5f);
            batch.Draw(_dialog, new Vector2(150, 140), Color.White);

            string question = Questions[(int)_state];
            Vector2 size = ScreenManager.Font.MeasureString(question);
            batch.DrawString(ScreenManager.Font, question, new Vector2(400 - size.X / 2, 175), Color.White);

            base.Draw(gameTime);
        }
    }
}
