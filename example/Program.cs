using System;
using Impression;
using Impression.Input;
using OpenTK.Graphics.OpenGL;
using Key = OpenTK.Input.Key;
using MouseButton = OpenTK.Input.MouseButton;

namespace Example
{
    /// <summary>
    /// A 1024x576 window that prints where a mouse button was pressed, in back-buffer coordinates,
    /// and ends on Escape or when the window is closed.
    /// </summary>
    class ExampleGame : Game
    {
        readonly GraphicsDeviceManager _graphics;
        bool _wasPressed;

        public ExampleGame()
        {
            _graphics = new GraphicsDeviceManager(this);
            View.Title = "Impression example";
        }

        protected override void Initialize()
        {
            // Preferred values reach the window and the device on ApplyChanges.
            _graphics.PreferredBackBufferWidth = 1024;
            _graphics.PreferredBackBufferHeight = 576;
            _graphics.ApplyChanges();
        }

        protected override void Update(GameTime gameTime)
        {
            if (Keyboard.GetState().IsKeyDown(Key.Escape))
                Exit();

            MouseState mouse = Mouse.GetState();
            bool pressed = mouse.IsButtonDown(MouseButton.Left) || mouse.IsButtonDown(MouseButton.Middle) || mouse.IsButtonDown(MouseButton.Right);
            if (pressed && !_wasPressed)
                Console.WriteLine("Mouse at {0}, {1}", mouse.X, mouse.Y);
            _wasPressed = pressed;
        }

        protected override void Draw(GameTime gameTime)
        {
            GL.ClearColor(0.2f, 0.3f, 0.5f, 1f);
            GL.Clear(ClearBufferMask.ColorBufferBit);
        }
    }

    static class Program
    {
        static void Main()
        {
            new ExampleGame().Run();
            Console.WriteLine("Exited");
        }
    }
}
