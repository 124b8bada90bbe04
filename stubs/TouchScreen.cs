// Stand-in for the phone's touch screen: the mouse's left button is one finger on the screen.
// MonoGame DesktopGL feeds no touches itself, so this component hands the finger's down, moves
// and up to the window's TouchPanelState each frame, before the screens read them.
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Xna.Framework
{
    public sealed class TouchScreen : GameComponent
    {
        private const int FingerId = 0;
        private const uint LeftButton = 1;

        private static readonly MethodInfo AddEvent = typeof(TouchPanelState).GetMethod("AddEvent",
            BindingFlags.NonPublic | BindingFlags.Instance, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

        private readonly TouchPanelState panel;
        private bool mouseDown;
        private Vector2 last;

        public TouchScreen(Game game) : base(game)
        {
            panel = (TouchPanelState)typeof(GameWindow)
                .GetField("TouchPanelState", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(game.Window);
            UpdateOrder = -1;
        }

        /// <summary>
        /// SDL's own record of the pointer in the window. MonoGame's Mouse asks X for the global
        /// pointer, which does not move while a button is held.
        /// </summary>
        [DllImport("libSDL2-2.0.so.0")]
        private static extern uint SDL_GetMouseState(out int x, out int y);

        public override void Update(GameTime gameTime)
        {
            int x, y;
            bool pressed = (SDL_GetMouseState(out x, out y) & LeftButton) != 0;
            var position = new Vector2(x, y);
            if (pressed != mouseDown)
            {
                mouseDown = pressed;
                if (pressed)
                    Down(position);
                else
                    Up(position);
            }
            else if (pressed && position != last)
            {
                Move(position);
            }
        }

        /// <summary>
        /// Android reports a new finger as down and at once as moved, so the screens meet it
        /// already Moved: the Pressed touch is aged once here.
        /// </summary>
        public void Down(Vector2 position)
        {
            Send(TouchLocationState.Pressed, position);
            panel.GetState();
        }

        public void Move(Vector2 position)
        {
            Send(TouchLocationState.Moved, position);
        }

        public void Up(Vector2 position)
        {
            Send(TouchLocationState.Released, position);
        }

        private void Send(TouchLocationState state, Vector2 position)
        {
            last = position;
            AddEvent.Invoke(panel, new object[] { FingerId, state, position, false });
        }
    }
}
