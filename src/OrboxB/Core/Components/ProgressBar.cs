/*
 * Draws a percentage bar: a background image, a fill image scaled by Value, and the rounded
 * percentage as text near its middle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace OrboxB.Core.Components
{
    public class ProgressBar
    {
        protected Texture2D outerTexture;
        protected Texture2D innerTexture;

        protected Texture2D backgroundTexture; 
        protected Texture2D fillTexture; 
        protected SpriteFont font;

        public int Width { get; set; }
        public int Height { get; set; }

        public Vector2 Position { get; set; }
        public float Value { get; set; }

        public ProgressBar(int width, int heigth, Vector2 position)
        {
            Width = width;
            Height = heigth;
            Position = position;
        }

        protected Rectangle BoundingBox
        {
            get { return new Rectangle((int) Position.X, (int) Position.Y, Width, Height); }
        }

        /// <summary>
        /// Must run before Draw, which uses both textures and font.
        /// </summary>
        public void Load(Game game)
        {
            backgroundTexture = game.Content.Load<Texture2D>("images\\rightMenu\\status");
            fillTexture = game.Content.Load<Texture2D>("images\\rightMenu\\status-bar-fill");
            font = game.Content.Load<SpriteFont>("fonts\\alienSmall");
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The outer frame is always 120 by 25 pixels from the top-left of the bounding box;
            // Width and Height do not change it.
            var outerRectangle = new Rectangle(BoundingBox.X, BoundingBox.Y, 120, 25);
            var innerRectangle = new Rectangle(BoundingBox.X + 8, BoundingBox.Y + 2, 103, 20);
            // Value scales the 103-pixel fill directly and the cast truncates, so Value 0.5 gives
            // 51 pixels and 1 gives the full 103.
            innerRectangle.Width = (int)(innerRectangle.Width * Value);

            // The number is rounded before formatting and padded to two digits, so 0.05 shows
            // "05%" and 0.5 shows "50%".
            var str = string.Format("{0:00}%", System.Math.Round(Value * 100));
            var textInBarSize = font.MeasureString(str);

            spriteBatch.Draw(backgroundTexture, outerRectangle, Color.White);
            spriteBatch.Draw(fillTexture, innerRectangle, Color.White);
            // The text is centred on the Width property rather than on the 120-pixel frame, then
            // moved 3 pixels right and down.
            spriteBatch.DrawString(font, str, Position + new Vector2(BoundingBox.Width / 2 - (textInBarSize.X / 2) + 3, 3), Color.White);
        }
    }
}
