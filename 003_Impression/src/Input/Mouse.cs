using OpenTK;
using OpenTK.Input;

namespace Impression.Input
{
    /// <summary>
    /// The mouse over the game's window, in back-buffer coordinates.
    /// </summary>
    public static class Mouse
    {
        static float _scaleX = 1f;
        static float _scaleY = 1f;

        /// <summary>
        /// The window whose mouse is read; null while the window has no focus, and nothing is read
        /// then.
        /// </summary>
        public static NativeWindow NativeWindow { get; set; }

        /// <summary>
        /// Keeps the ratio between the back buffer and the window that shows it.
        /// </summary>
        public static void Scale(Vector2 backBufferSize, Vector2 windowSize)
        {
            _scaleX = backBufferSize.X / windowSize.X;
            _scaleY = backBufferSize.Y / windowSize.Y;
        }

        /// <summary>
        /// The cursor position in back-buffer coordinates and the button states; empty when no
        /// window is bound.
        /// </summary>
        public static MouseState GetState()
        {
            NativeWindow window = NativeWindow;
            if (window == null)
                return new MouseState();

            OpenTK.Input.MouseState cursor = OpenTK.Input.Mouse.GetCursorState();
            System.Drawing.Point client = window.PointToClient(new System.Drawing.Point(cursor.X, cursor.Y));
            return new MouseState((int)(client.X * _scaleX), (int)(client.Y * _scaleY), cursor);
        }
    }
}
