/*
 * Ends the game with a screen that depends on whether the game is a trial. The full version shows
 * one full-screen image button that closes the screen. A trial shows a background with a buy
 * button, which asks the Android activity to open the store page, and a no-thanks button that
 * closes the screen. Either way it stops the current music and plays the winner song. The Back
 * button also closes the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using OrboxB.Core.Components;
using OrboxCWP7.Android;

namespace OrboxC.Core.ScreenManager
{
    public class GameCompleteScreen : LevelGameScreen
    {
        /// <summary>
        /// Loaded only in trial mode. It is drawn only when IsTrial is set, so its null in the full
        /// version is never used.
        /// </summary>
        private Texture2D _backGround;
        private ImageButton _buy;
        private ImageButton _thanks;

        private Song _song;
        public override void LoadContent()
        {
            // Both layouts register their buttons in Links, and the base class handles them from
            // there.
            if (!IsTrial)
            {
                var thanks = new ImageButton(ScreenManager.Game.Content.Load<Texture2D>("screens/5end"), 0, 0);
                Links.Add(thanks);
                thanks.Selected += ThanksSelected;
            } 
            else
            {
                _backGround = ScreenManager.Game.Content.Load<Texture2D>("screens/buyScreen/buyScreen");
                _buy = new ImageButton(ScreenManager.Game.Content.Load<Texture2D>("screens/buyScreen/buy"), 440, 400);
                _buy.Selected += BuySelected;
                Links.Add(_buy);

                _thanks = new ImageButton(ScreenManager.Game.Content.Load<Texture2D>("screens/buyScreen/noThanks"), 165, 405);
                _thanks.Selected += ThanksSelected; 
                Links.Add(_thanks);
            }

            _song = ScreenManager.Game.Content.Load<Song>("sounds/music/winner");
            // Stops any playing track before the winner song starts.
            StopMusic();

            // GameHasControl is false while the user plays their own music, and the song is then
            // skipped.
            if (Settings.Sound && MediaPlayer.GameHasControl)
                MediaPlayer.Play(_song);
        }

        /// <summary>
        /// Casts the running game activity to Activity1 and asks it to open the full version's
        /// store address.
        /// </summary>
        protected void BuySelected(object sender, EventArgs e)
        {
            ((Activity1) Microsoft.Xna.Framework.Game.Activity).ToUrl("http://store.example/fullversion/androidfull");  
        }

        protected void ThanksSelected(object sender, EventArgs e)
        {
           ExitScreen();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsNewButtonPress(Buttons.Back))
                ExitScreen();

            base.HandleInput(input);
        }

        public void DrawTrial(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_backGround, new Vector2(0, 0), Color.White);
        }
        
        public override void Draw(GameTime gameTime)
        {
            var spriteBatch = ScreenManager.SpriteBatch;

            // Clears to black first, because the full version draws no background of its own.
            ScreenManager.GraphicsDevice.Clear(Color.Black);

            if (IsTrial)
                DrawTrial(gameTime, spriteBatch);

            base.Draw(gameTime);
        }
    }
}
