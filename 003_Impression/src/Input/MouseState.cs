using OpenTK.Input;

namespace Impression.Input
{
    /// <summary>
    /// The mouse at one moment: its position in back-buffer coordinates and its buttons.
    /// </summary>
    public struct MouseState
    {
        readonly OpenTK.Input.MouseState _buttons;

        public int X { get; private set; }
        public int Y { get; private set; }

        internal MouseState(int x, int y, OpenTK.Input.MouseState buttons)
            : this()
        {
            X = x;
            Y = y;
            _buttons = buttons;
        }

        public bool IsButtonDown(MouseButton button)
        {
            return _buttons.IsButtonDown(button);
        }
    }
}
