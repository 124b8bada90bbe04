using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using OrboxC.Core.ScreenManager;

namespace OrboxB.Core.Components
{
    /// <summary>
    /// The level buttons of the level selection, laid out across pages 550 pixels apart, and their
    /// score labels. A horizontal drag turns the page, and Position, the offset of the page shown,
    /// moves toward it: 0 on the first page, -550 on the second.
    /// </summary>
    public class LevelChoice
    {
        public const int PageWidth = 550;

        /// <summary>
        /// Pixels Position moves per update, so a page turns in ten updates.
        /// </summary>
        private const float ScrollStep = 55;

        private ScreenManager _manager;
        private int _pages;
        private int _page;
        private float _drag;

        public LevelChoice()
        {
            Links = new List<ImageButton>();
            ScoreLabels = new List<ScoreLabel>();
        }

        public List<ImageButton> Links { get; private set; }

        public List<ScoreLabel> ScoreLabels { get; set; }

        public Vector2 Position { get; private set; }

        public void LoadContent(ScreenManager manager, int pages)
        {
            _manager = manager;
            _pages = pages;
        }

        /// <summary>
        /// A finished drag to the left turns to the next page and one to the right to the previous
        /// one, within the first and the last page.
        /// </summary>
        public void Update()
        {
            while (TouchPanel.IsGestureAvailable)
            {
                GestureSample gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType == GestureType.HorizontalDrag)
                {
                    _drag += gesture.Delta.X;
                }
                else if (gesture.GestureType == GestureType.DragComplete)
                {
                    if (_drag < 0)
                        _page++;
                    else if (_drag > 0)
                        _page--;
                    _page = MathHelper.Clamp(_page, 0, _pages - 1);
                    _drag = 0;
                }
            }

            float target = -PageWidth * _page;
            float x = Position.X < target
                          ? Math.Min(Position.X + ScrollStep, target)
                          : Math.Max(Position.X - ScrollStep, target);
            Position = new Vector2(x, 0);
        }

        public void Draw(GameTime gameTime)
        {
            var batch = _manager.SpriteBatch;
            foreach (var button in Links)
                button.Draw(batch, _manager, Position);
            foreach (var label in ScoreLabels)
                label.Draw(batch, new Vector2(label._x, label._y) + Position);
        }
    }
}
