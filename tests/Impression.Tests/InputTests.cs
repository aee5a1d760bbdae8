/*
 * Checks that Mouse.GetState scales the cursor's window position to back-buffer pixels, and that
 * it reads as zero once Mouse has no window.
 */
using Impression.Input;
using OpenTK;
using Xunit;

namespace Impression.Tests
{
    public class InputTests
    {
        [Fact]
        public void MouseReportsTheWindowPositionInBackBufferCoordinates()
        {
            new Game();
            NativeWindow window = Mouse.NativeWindow;
            window.Visible = true;
            // As for an 800x480 back buffer shown in a 1600x960 window.
            Mouse.Scale(new Vector2(800, 480), new Vector2(1600, 960));
            // Both axes are halved, so the window point (600, 400) should read as (300, 200).
            System.Drawing.Point screen = window.PointToScreen(new System.Drawing.Point(600, 400));
            OpenTK.Input.Mouse.SetPosition(screen.X, screen.Y);

            MouseState state = Mouse.GetState();
            Assert.Equal(300, state.X);
            Assert.Equal(200, state.Y);

            Mouse.NativeWindow = null;
            state = Mouse.GetState();
            Assert.Equal(0, state.X);
            Assert.Equal(0, state.Y);
            window.Close();
        }
    }
}
