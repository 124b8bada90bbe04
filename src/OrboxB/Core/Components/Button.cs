/*
 * A text-only button placed at a fixed point, whose layout and hit area are the text's size as
 * measured in the screen manager's font. Both Draw overloads skip empty text and draw white text,
 * centred inside the bounding box only when that box is wider than the text. HandleInput hit-tests
 * a touch against the same box and raises Selected on a hit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OrboxC.Core.ScreenManager;

namespace OrboxB.Core.Components
{
    public class Button
    {
        public string Text;

        /// <summary>
        /// Position has a private setter, so the button keeps this point for its whole life.
        /// </summary>
        public Button(string text, float x, float y)
        {
            this.Text = text;
            Position = new Vector2(x, y);
        }

        /// <summary>
        /// Raised only by HandleInput on a hit; with no subscribers a hit does nothing.
        /// </summary>
        public event EventHandler Selected;

        public object Data { get; set; }

        public Vector2 Position { get; private set; }

        public virtual void Draw(ScreenManager manager)
        {
            // If no text, don't draw anything.
            if (string.IsNullOrEmpty(Text)) return;

            // Draw the text in the center of the box
            SpriteBatch spriteBatch = manager.SpriteBatch;
            Vector2 textSize = manager.Font.MeasureString(Text);
            Rectangle boundingBox = GetBoundingBox(manager);

            // The base box width is the text width truncated to int, which never exceeds
            // textSize.X, so base buttons take the else branch; only an override that returns a
            // wider box gets centred text, e.g. box 200x60 with text 120x20 gives offsets 40 and
            // 20.
            if (boundingBox.Width > textSize.X)
            {
                float textCenterX = (boundingBox.Width - textSize.X) / 2.0f;
                float textCenterY = (boundingBox.Height - textSize.Y) / 2.0f;
                spriteBatch.DrawString(manager.Font, Text,
                    new Vector2(this.Position.X + textCenterX, this.Position.Y + textCenterY), Color.White);
            }
            else
            {
                spriteBatch.DrawString(manager.Font, Text, Position, Color.White);
            }
        }

        /// <summary>
        /// Same layout drawn onto the given batch and shifted by offset; HandleInput ignores the
        /// offset, so hit-testing still uses the unshifted box.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch, ScreenManager manager, Vector2 offset)
        {
            if (string.IsNullOrEmpty(Text)) return;

            Vector2 textSize = manager.Font.MeasureString(Text);
            Rectangle boundingBox = GetBoundingBox(manager);

            if (boundingBox.Width > textSize.X)
            {
                float textCenterX = (boundingBox.Width - textSize.X) / 2.0f;
                float textCenterY = (boundingBox.Height - textSize.Y) / 2.0f;
                spriteBatch.DrawString(manager.Font, Text,
                    new Vector2(this.Position.X + textCenterX + offset.X, this.Position.Y + textCenterY + offset.Y), Color.White);
            }
            else
            {
                spriteBatch.DrawString(manager.Font, Text, Position + offset, Color.White);
            }
        }

        public virtual void HandleInput(ScreenManager manager, Vector2 touchPosition)
        {
            // Create a small 10x10 rectangle surrounding the touch point
            Rectangle touchRect = new Rectangle((int)touchPosition.X - 5, (int)touchPosition.Y - 5, 10, 10);

            // Does the touch rect intersect with our button?
            if (GetBoundingBox(manager).Intersects(touchRect))
            {
                // Is anyone subscribing to our Selected event?  If so, call it.
                if (Selected != null)
                    Selected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Draw and HandleInput both use this box, so overriding it changes centring and hit area
        /// together.
        /// </summary>
        protected virtual Rectangle GetBoundingBox(ScreenManager manager)
        {
            Vector2 size = manager.Font.MeasureString(Text);
            return new Rectangle((int)Position.X,
                                 (int)Position.Y,
                                 (int)size.X,
                                 (int)size.Y);
        }
    }
}
