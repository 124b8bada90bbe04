/*
 * A popup that shows one full-screen instruction image and plays the instruction sound.
 * LoadContent builds a single image button at the origin and loads the image named by
 * Screens[index]. Selecting the button closes the popup and then runs the given action, or
 * Levels.Next() when no action was passed. The Back button instead closes the popup and opens
 * SelectLevelScreen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.Components.Wrappers;
using OrboxC.Core.Entities.GameModels;
using OrboxC.Core.ScreenManager;
using OrboxB.Core.Components;

namespace OrboxC.Core.Entities
{
    public class InstructionLevelScreen : LevelGameScreen
    {
        private readonly Action _action;
        private readonly int _index = 1;

        /// <summary>
        /// This must be filled before LoadContent runs. An index without an entry makes the lookup
        /// in LoadScreen throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, string> Screens;

        private Texture2D _sprite;

        private ImageButton _play;
        
        private EffectWrapper instrsound;

        public InstructionLevelScreen(int index, Action action)
        {
            IsPopup = true;
             
            _index = index;
            _action = action;
        }

        public override void LoadContent()
        {
            _play = new ImageButton(
                ScreenManager.Game.Content.Load<Texture2D>(@"images\empty"), 0, 0
                );
            _play.Selected += PlaySelected;

            // Added to Links, the list that GameScreen.HandleInput passes detected touches to.
            Links.Add(_play);
            
            LoadScreen();
        }

        protected void PlaySelected(object sender, EventArgs e)
        {
            ExitScreen();

            if(_action != null)
                _action();
            else
                Levels.Next();
        }

        protected void LoadScreen()
        {
            _sprite =
                ScreenManager.Game.Content.Load<Texture2D>(
                    string.Format("screens\\{0}", Screens[_index]));
            instrsound = new EffectWrapper(ScreenManager.Game.Content, "instruction");
	        instrsound.Play();
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsNewButtonPress(Microsoft.Xna.Framework.Input.Buttons.Back))
            {
                ExitScreen();
                ScreenManager.AddScreen(new SelectLevelScreen());
            }
            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(Color.Black);

            // _sprite stays null until LoadScreen has run.
            if (_sprite != null)
            {
                ScreenManager.SpriteBatch.Draw(_sprite,
                    new Vector2(0, 0), Color.White);
            }

            base.Draw(gameTime);
        }
    }
}
