/*
 * Draws a button as a texture at its position and sizes its hit box to that texture, so the
 * clickable area grows with the image. Each Draw overload paints the texture first and then calls
 * the base Draw, which renders over the image.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using OrboxC.Core.ScreenManager;

namespace OrboxB.Core.Components
{
    public class ImageButton : Button
    {
        public ImageButton(Texture2D texture, string text, float x, float y)
            : base(text, x, y)
        {
            Texture = texture;
        }

        public ImageButton(Texture2D texture, float x, float y)
            : base(null, x, y)
        {
            Texture = texture;
        }

        public Texture2D Texture { get; set; }

        protected override Rectangle GetBoundingBox(OrboxC.Core.ScreenManager.ScreenManager manager)
        {
            // Texture must be set before this runs, since its width and height define the box.
            return new Rectangle((int)Position.X, (int)Position.Y, Texture.Width, Texture.Height);
        }

        public override void Draw(OrboxC.Core.ScreenManager.ScreenManager manager)
        {
            var spriteBatch = manager.SpriteBatch;
            spriteBatch.Draw(Texture, Position, Color.White);
            base.Draw(manager);
        }

        public override void Draw(SpriteBatch spriteBatch, OrboxC.Core.ScreenManager.ScreenManager manager, Vector2 offset)
        {
            spriteBatch.Draw(Texture, Position + offset, Color.White);
            base.Draw(spriteBatch, manager, offset);
        }
    }
}
