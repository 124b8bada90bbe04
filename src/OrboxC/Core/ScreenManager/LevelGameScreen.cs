using System;
using System.Runtime;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using System.IO.IsolatedStorage;
using OrboxC.Core.Entities;



namespace OrboxC.Core.ScreenManager
{
    /// <summary>
    /// Level Game screen
    /// </summary>
    public class LevelGameScreen : GameScreen, IDisposable
    {
        /// <summary>
        /// Width of score board
        /// </summary>
        public const int ScoreBoardWidth = 165;

        /// <summary>
        /// Background texture
        /// </summary>
        Texture2D backGradient;

        /// <summary>
        /// Gets Random number generated via upper bound
        /// </summary>
        /// <param name="upperLimit"></param>
        /// <returns></returns>
        int GetRandomBack(short upperLimit)
        {
            // The seed is only the millisecond part of the clock, from 0 to 999.
            Random random = new Random(DateTime.Now.Millisecond);
            // Next returns 0 to upperLimit - 1, so 12 gives an index from 0 to 11. A negative
            // bound throws ArgumentOutOfRangeException, and zero always returns 0.
            return random.Next(upperLimit);
        }

        public LevelCollection Levels
        {
            get { return LevelCollection.Current; }
        }

        /// <summary>
        /// Initializes the menu.
        /// </summary>
        protected override void Initialize()
        {
                
        }

        

        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent MenuScreen tries to load this same content, it will just
        /// get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            string[] filenames = new String[]
            {
                "back1", "back2", "back3", "back4",
                "back5", "back6", "back7", "back8",
                "back9", "back10", "back11", "back12"
            };
           
            // The bound passed here must equal the number of names. An index of 4, for example,
            // loads images\backgrounds\back5.
            backGradient = ScreenManager.Game.Content.Load<Texture2D>(string.Format(@"images\backgrounds\{0}", filenames[GetRandomBack(12)]));
            
            base.LoadContent();
        }

        
        /// <summary>
        /// Draws actual background to screen
        /// </summary>
        protected void DrawBackground()
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;      
            // The screen is cleared first, so any area the texture does not cover shows black.
            ScreenManager.GraphicsDevice.Clear(Color.Black);
            // SpriteBatch.Draw throws unless the caller has already called Begin on this batch.
            spriteBatch.Draw(backGradient, new Vector2(0,0), Color.White);            
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="flag"></param>
        protected virtual void Dispose(bool flag)
        {
            // The texture is let go only on an explicit Dispose, never from the finalizer. The shared
            // content manager owns it, so other screens that load it still get a live texture.
            if (flag && backGradient != null)
            {
                backGradient = null;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The texture is already released, so the finalizer is not needed.
            GC.SuppressFinalize(this);        
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~LevelGameScreen()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// Instructions selected
        /// </summary>
        void instructionsSelected(Object sender, EventArgs e)
        {

        }
    }
}
