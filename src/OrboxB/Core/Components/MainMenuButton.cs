/*
 * Keeps the image button's drawing but swaps its hit test for a fixed rectangle given at
 * construction, so the clickable area can differ from the texture's size and from Position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using OrboxC.Core.ScreenManager;

namespace OrboxB.Core.Components
{
    public class MainMenuButton : ImageButton
    {
        private readonly Rectangle _boundBox;

        public MainMenuButton(Texture2D texture, string text, float x, float y, Rectangle boundBox)
            : base(texture, text, x, y)
        {
            _boundBox = boundBox;
        }

        public MainMenuButton(Texture2D texture, float x, float y, Rectangle boundBox)
            : base(texture, x, y)
        {
            _boundBox = boundBox;
        }

        /// <summary>
        /// Returns the stored rectangle unchanged, whatever the manager.
        /// </summary>
        protected override Rectangle GetBoundingBox(OrboxC.Core.ScreenManager.ScreenManager manager)
        {
            return _boundBox;
        }
    }
}
