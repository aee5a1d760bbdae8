/*
 * OpenTK desktop platform that initializes the toolkit, creates its game view, and routes mouse
 * and keyboard input to that view's window. View activation events update IsActive and are passed
 * on to the platform's own handlers. Run shows the window, sets the mouse scale, and then pumps
 * window events, calling OnIdle while the window exists. The loop ends once Exit or a window close
 * sets the exiting flag.
 */
using System;
using OpenTK;
using Impression.Input;

namespace Impression
{
    class LinuxAndMacGamePlatform : GamePlatform
    {
        LinuxAndMacGameView _view;
        bool _isExiting;
        Toolkit _toolkit;

        public LinuxAndMacGamePlatform(Game game) : base(game)
        {
            _toolkit = Toolkit.Init();
            View = _view = new LinuxAndMacGameView(this);
            View.Activated += View_Activated;
            View.Deactivated += View_Deactivated;
            _view.Form.Closed += Form_FormClosed;
            
            Mouse.NativeWindow = _view.Form;
            Keyboard.NativeWindow = _view.Form;
        }

        public override void Run()
        {
            _view.Form.Visible = true;

            // Needs a GraphicsDeviceManager registered in the game's services before Run is
            // called.
            GraphicsDeviceManager manager = (GraphicsDeviceManager)this.Game.Services.GetService(typeof(IGraphicsDeviceManager));
            // Maps window pixels to back buffer pixels; an 800x480 buffer shown in a 1600x960
            // window halves each mouse coordinate.
            Mouse.Scale(new Impression.Vector2(manager.PreferredBackBufferWidth, manager.PreferredBackBufferHeight), new Impression.Vector2(_view.Form.Width, _view.Form.Height));

            while (!_isExiting)
            {
                _view.Form.ProcessEvents();
                // After the window is gone, OnIdle is skipped but events keep being pumped until
                // the exiting flag is set.
                if (_view.Form.Exists)
                {
                    OnIdle();
                }
            }
            // A window that was closed already is gone, and closing it again is an X error that
            // ends the process.
            if (_view.Form.Exists)
                _view.Form.Close();
        }

        public override void Exit()
        {
            _isExiting = true;
            OnExiting();
        }

        protected override void OnMouseVisibleChanged()
        {
            _view.Form.CursorVisible = IsMouseVisible;
        }

        void View_Activated(object sender, EventArgs e)
        {
            IsActive = true;
            OnActivated();
        }

        void View_Deactivated(object sender, EventArgs e)
        {
            IsActive = false;
            OnDeactivated();
        }

        void Form_FormClosed(object sender, EventArgs e)
        {
            // The display resolution is restored before the exit is flagged, so leaving fullscreen
            // does not keep the changed mode.
            DisplayDevice.Default.RestoreResolution();
            _isExiting = true;
            OnExiting();
        }

        protected override void OnDispose(bool dispose)
        {
            // The toolkit is released only on an explicit dispose.
            if (dispose && !IsDisposed)
            {
                _toolkit.Dispose();
                _toolkit = null;
            }
        }
    }
}
