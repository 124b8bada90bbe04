using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace OrboxC.Core.ScreenManager
{
    /// <summary>
    /// Keyboard and gamepad of this frame against the last. Touches are not read here: GameScreen
    /// reads them itself.
    /// </summary>
    public class InputState
    {
        private KeyboardState currentKeyboard;
        private KeyboardState lastKeyboard;
        private GamePadState currentGamePad;
        private GamePadState lastGamePad;

        public void Update()
        {
            lastKeyboard = currentKeyboard;
            lastGamePad = currentGamePad;
            currentKeyboard = Keyboard.GetState();
            currentGamePad = GamePad.GetState(PlayerIndex.One);
        }

        /// <summary>
        /// True on the frame the button goes down. The phone's back key is the gamepad's Back
        /// button; on a keyboard it is Escape.
        /// </summary>
        public bool IsNewButtonPress(Buttons button)
        {
            return (currentGamePad.IsButtonDown(button) && lastGamePad.IsButtonUp(button))
                   || (button == Buttons.Back && IsNewKeyPress(Keys.Escape));
        }

        private bool IsNewKeyPress(Keys key)
        {
            return currentKeyboard.IsKeyDown(key) && lastKeyboard.IsKeyUp(key);
        }

        public bool MenuUp
        {
            get { return IsNewKeyPress(Keys.Up) || IsNewButtonPress(Buttons.DPadUp); }
        }

        public bool MenuDown
        {
            get { return IsNewKeyPress(Keys.Down) || IsNewButtonPress(Buttons.DPadDown); }
        }

        public bool MenuSelect
        {
            get { return IsNewKeyPress(Keys.Enter) || IsNewButtonPress(Buttons.A); }
        }

        public bool MenuCancel
        {
            get { return IsNewButtonPress(Buttons.Back) || IsNewButtonPress(Buttons.B); }
        }
    }
}
