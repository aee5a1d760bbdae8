using OpenTK;
using OpenTK.Input;

namespace Impression.Input
{
    /// <summary>
    /// The keyboard of the game's window.
    /// </summary>
    public static class Keyboard
    {
        /// <summary>
        /// The window whose keys are read; null while the window has no focus, and nothing is read
        /// then.
        /// </summary>
        public static NativeWindow NativeWindow { get; set; }

        /// <summary>
        /// Which keys are down; none when no window is bound.
        /// </summary>
        public static KeyboardState GetState()
        {
            return NativeWindow == null ? new KeyboardState() : OpenTK.Input.Keyboard.GetState();
        }
    }
}
