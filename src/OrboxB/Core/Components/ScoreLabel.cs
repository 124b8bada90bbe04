/*
 * Holds a score as text, converted once when constructed, and draws it in white with the given
 * font at whatever position the caller passes to Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace OrboxB.Core.Components
{
    public class ScoreLabel
    {
        private readonly string _text;
        public int _x;
        public int _y;
        private readonly SpriteFont _font;
        public ScoreLabel(SpriteFont font, int score, int x, int y)
        {
            _text = score.ToString();
            _x = x;
            _y = y;
            _font = font;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
            spriteBatch.DrawString(_font, _text, position, Color.White);
        }
    }
}
