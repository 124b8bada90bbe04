using System;
using Microsoft.Xna.Framework;

namespace OrboxC.Core.ScreenManager
{
    /// <summary>
    /// One line of text in a MenuScreen. It raises Selected when chosen and remembers the rectangle
    /// it was last drawn in, which MenuScreen hit-tests touches against.
    /// </summary>
    public class MenuEntry
    {
        /// <summary>
        /// 0 when not selected, 1 when fully highlighted.
        /// </summary>
        private float selectionFade;

        public MenuEntry(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public Rectangle EntryPosition { get; private set; }

        public event EventHandler Selected;

        public virtual void OnSelectEntry()
        {
            if (Selected != null)
                Selected(this, EventArgs.Empty);
        }

        /// <summary>
        /// The highlight fades in over a quarter of a second while selected and out again after.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;
            selectionFade = isSelected
                                ? Math.Min(selectionFade + fadeSpeed, 1)
                                : Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            var font = screen.ScreenManager.Font;
            var color = Color.Lerp(Color.White, Color.Yellow, selectionFade) * (screen.TransitionAlpha / 255f);
            screen.ScreenManager.SpriteBatch.DrawString(font, Text, position, color);

            Vector2 size = font.MeasureString(Text);
            EntryPosition = new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y);
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }
    }
}
