/*
 * Game view built on an OpenTK GameWindow that starts resizable, at the default back buffer size,
 * with its icon taken from the entry assembly. Focus changes attach or detach the keyboard and
 * mouse from the window and raise Activated or Deactivated, and every resize raises
 * ClientSizeChanged. A screen change happens in two calls: BeginScreenDeviceChange records
 * fullscreen and sets the border and window state. EndScreenDeviceChange then sizes the client
 * area, either to the device's display mode or to the requested size, and rescales the mouse to
 * match. Client bounds come from the window's client rectangle converted to the engine's
 * Rectangle.
 */
using System;
using Impression.Graphics;
using Impression.Input;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace Impression
{
    class LinuxAndMacGameView : GameView
    {
        LinuxAndMacGamePlatform _platform;
        /// <summary>
        /// Set by BeginScreenDeviceChange and read by EndScreenDeviceChange, so the two must be
        /// called in that order.
        /// </summary>
        bool _fullScreen;

        NativeWindow _form;
        // Kept apart from the border, which fullscreen hides. The window starts resizable.
        bool _allowUserResizing = true;
        public override bool AllowUserResizing
        {
            get { return _allowUserResizing; }
            set
            {
                _allowUserResizing = value;
                // The border changes at once, whatever the current window state.
                _form.WindowBorder = value ? WindowBorder.Resizable : WindowBorder.Fixed;
            }
        }

        public override Rectangle ClientBounds
        {
            get
            {
                System.Drawing.Rectangle bounds = Form.ClientRectangle;
                return new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
        }
        public override string ScreenDeviceName
        {
            // There is no device name, so this is always empty.
            get { return string.Empty; }
        }
        public override DisplayOrientation CurrentOrientation
        {
            get { return DisplayOrientation.Default; }
        }
        public override IWindowInfo WindowInfo
        {
            get { return _form.WindowInfo; }
        }
        public override bool IsMinimized
        {
            get { return _form.WindowState == WindowState.Minimized; }
        }

        public NativeWindow Form
        {
            get
            {
                return _form;
            }
        }

        public LinuxAndMacGameView(LinuxAndMacGamePlatform platform)
        {
            _platform = platform;

            // Context sharing is enabled before the window and its context are created.
            GraphicsContext.ShareContexts = true;

            _form = new GameWindow()
            {
                Title = "Impression",
                WindowState = WindowState.Normal,
                WindowBorder = WindowBorder.Resizable,
                Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetEntryAssembly().Location),
                ClientSize = new System.Drawing.Size(GraphicsDeviceManager.DEFAULT_BACKBUFFER_WIDTH, GraphicsDeviceManager.DEFAULT_BACKBUFFER_HEIGHT)
            };

            _form.FocusedChanged += _form_FocusedChanged;
            _form.Resize += _form_Resize;
        }

        public override void BeginScreenDeviceChange(bool fullScreen)
        {
            _fullScreen = fullScreen;
            
            if (_fullScreen)
            {
                _form.WindowBorder = WindowBorder.Hidden;
                _form.WindowState = WindowState.Fullscreen;
                // The fullscreen window is placed at the screen origin.
                _form.X = 0;
                _form.Y = 0;
            }
            else
            {
                // Returning to windowed restores the border that AllowUserResizing asks for.
                _form.WindowBorder = AllowUserResizing ? WindowBorder.Resizable : WindowBorder.Fixed;
                _form.WindowState = WindowState.Normal;
            }
        }

        public override void EndScreenDeviceChange(string screenDeviceName, int clientWidth, int clientHeight)
        {
            // Needs a GraphicsDeviceManager registered, and in fullscreen a created device,
            // because its display mode gives the target size.
            GraphicsDeviceManager manager = (GraphicsDeviceManager)_platform.Game.Services.GetService(typeof(IGraphicsDeviceManager));

            // check to see if we are going fullscreen
            if (_fullScreen)
            {
                // In fullscreen the passed width and height are ignored; an 800x480 buffer on a
                // 1920x1080 display maps the mouse across the whole screen.
                Form.ClientSize = new System.Drawing.Size(manager.GraphicsDevice.DisplayMode.Width, manager.GraphicsDevice.DisplayMode.Height);
                Mouse.Scale(new Impression.Vector2(manager.PreferredBackBufferWidth, manager.PreferredBackBufferHeight), new Impression.Vector2(manager.GraphicsDevice.DisplayMode.Width, manager.GraphicsDevice.DisplayMode.Height));

                Form.WindowBorder = WindowBorder.Hidden;
            }
            else
            {
                // In windowed mode the size, mouse scale and border are touched only when the
                // requested size differs from the current one.
                if (_form.ClientSize.Width != clientWidth || _form.ClientSize.Height != clientHeight)
                {
                    _form.ClientSize = new System.Drawing.Size(clientWidth, clientHeight);
                    Mouse.Scale(new Impression.Vector2(manager.PreferredBackBufferWidth, manager.PreferredBackBufferHeight), new Impression.Vector2(clientWidth, clientHeight));
                    _form.WindowBorder = AllowUserResizing ? WindowBorder.Resizable : WindowBorder.Fixed;
                }
            }
        }

        protected override void OnSetTitle(string title)
        {
            _form.Title = title;
        }

        void _form_FocusedChanged(object sender, EventArgs e)
        {
            // When focus is lost, Keyboard and Mouse are left with no window until focus returns.
            if(_form.Focused)
            {
                Keyboard.NativeWindow = _form;
                Mouse.NativeWindow = _form;
                OnActivated();
            }
            else
            {
                Keyboard.NativeWindow = null;
                Mouse.NativeWindow = null;
                OnDeactivated();
            }
        }

        void _form_Resize(object sender, EventArgs e)
        {
            OnClientSizeChanged();
        }
    }
}
