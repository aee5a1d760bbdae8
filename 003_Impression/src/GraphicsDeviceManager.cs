/*
 * Owns the game's graphics device and registers itself as both the graphics device manager service
 * and the graphics device service of one Game. The Preferred setters only store pending values in
 * fields. ApplyChanges copies those values into a new GraphicsDeviceInformation, creates the
 * device on its first run and resets it on later runs, and after that the Preferred getters report
 * the applied values. BeginDraw and EndDraw bracket each frame, and Resequence can add a custom
 * action to either side or replace that side. Disposal unregisters the services and disposes the
 * device between the DeviceDisposing and DeviceDisposed events.
 */
using System;
using Impression.Graphics;

namespace Impression
{
    public sealed class GraphicsDeviceManager : IGraphicsDeviceManager, IGraphicsDeviceService, IDisposable
    {
        /// <summary>
        /// The default back buffer is 800 by 480, and the Linux and Mac view uses the same size for
        /// its first client area.
        /// </summary>
        public const int DEFAULT_BACKBUFFER_WIDTH = 800;
        public const int DEFAULT_BACKBUFFER_HEIGHT = 480;

        /// <summary>
        /// These fields hold pending settings that GetInformation copies into new parameters, while
        /// the Preferred getters read the applied ones.
        /// </summary>
        int _backBufferWidth = DEFAULT_BACKBUFFER_WIDTH;
        int _backBufferHeight = DEFAULT_BACKBUFFER_HEIGHT;
        DepthFormat _depthFormat = DepthFormat.Depth24;
        int _multiSampleCount = 1;
        bool _synchronizeWithVerticalRetrace = true;

        bool _disposed;
        Game _game;
        GraphicsDevice _graphicsDevice;
        SurfaceFormat _backBufferFormat;
        DisplayOrientation _supportedOrientation;
        bool _isFullscreen;
        /// <summary>
        /// Holds the last applied settings and stays null until the first ApplyChanges, so the
        /// Preferred getters need that call first.
        /// </summary>
        GraphicsDeviceInformation _graphicsDeviceInformation;

        /// <summary>
        /// Set only through Resequence; a null action means that side uses only the default device
        /// step.
        /// </summary>
        Action _beginDrawAction, _endDrawAction;
        DrawActionSequence _beginDrawActionSequence, _endDrawActionSequence;

        public event EventHandler<EventArgs> DeviceCreated;
        public event EventHandler<EventArgs> DeviceDisposed;
        public event EventHandler<EventArgs> DeviceDisposing;
        public event EventHandler<EventArgs> DeviceReset;
        public event EventHandler<EventArgs> DeviceResetting;

        public bool IsDisposed
        {
            get { return _disposed; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return _graphicsDevice; }
        }

        /// <summary>
        /// Reading returns the applied width and writing sets the pending one: after defaults are
        /// applied, setting 1280 still reads 800 until ApplyChanges runs.
        /// </summary>
        public int PreferredBackBufferWidth
        {
            get { return _graphicsDeviceInformation.PresentationParameters.BackBufferWidth; }
            set { _backBufferWidth = value; }
        }

        public int PreferredBackBufferHeight
        {
            get { return _graphicsDeviceInformation.PresentationParameters.BackBufferHeight; }
            set { _backBufferHeight = value; }
        }

        public SurfaceFormat PreferredBackBufferFormat
        {
            get { return _graphicsDeviceInformation.PresentationParameters.BackBufferFormat;; }
            set { _backBufferFormat = value; }
        }

        public DepthFormat PreferredDepthFormat
        {
            get { return _graphicsDeviceInformation.PresentationParameters.DepthFormat; }
            set { _depthFormat = value; }
        }

        public int PreferredMultiSampleCount
        {
            get { return _graphicsDeviceInformation.PresentationParameters.MultiSampleCount; }
            set { _multiSampleCount = value; }
        }

        public DisplayOrientation SupportedOrientations
        {
            get { return _graphicsDeviceInformation.PresentationParameters.DisplayOrientation; }
            set { _supportedOrientation = value; }
        }

        public bool IsFullScreen
        {
            get { return _graphicsDeviceInformation.PresentationParameters.IsFullScreen; }
            set { _isFullscreen = value; }
        }

        public bool SynchronizeWithVerticalRetrace
        {
            get { return _synchronizeWithVerticalRetrace; }
            set { _synchronizeWithVerticalRetrace = value; }
        }

        /// <summary>
        /// Throws ArgumentException when the game already has either service registered, so each
        /// Game can have only one manager.
        /// </summary>
        public GraphicsDeviceManager(Game game)
        {
            if (game == null)
                throw new ArgumentNullException("game");

            _game = game;

            // Register the GraphicsDeviceManager service, ensuring only one is registered for this Game instance.
            if (_game.Services.GetService(typeof(IGraphicsDeviceManager)) != null)
            {
                throw new ArgumentException("The GraphicsDeviceManager was already registered to the game class");
            }
            _game.Services.AddService(typeof(IGraphicsDeviceManager), this);

            // Register the GraphicsDeviceService
            if (_game.Services.GetService(typeof(IGraphicsDeviceService)) != null)
            {
                throw new ArgumentException("The GraphicsDeviceService was already registered to the game class");
            }
            _game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }

        ~GraphicsDeviceManager()
        {
            OnDispose(false);
        }

        /// <summary>
        /// Goes through ApplyChanges, which builds the device only when none exists and otherwise
        /// resets the existing one.
        /// </summary>
        public void CreateDevice()
        {
            ApplyChanges();
        }

        /// <summary>
        /// Any existing device is disposed before the new one is built from the adapter and
        /// parameters, and DeviceCreated is raised afterwards.
        /// </summary>
        private void CreateDevice(GraphicsDeviceInformation information)
        {
            if (_graphicsDevice != null)
            {
                _graphicsDevice.Dispose();
                _graphicsDevice = null;
            }

            _graphicsDevice = new GraphicsDevice(information.Adapter, information.PresentationParameters);
            OnDeviceCreated();
        }

        /// <summary>
        /// When the device is not initialized, nothing runs and the method returns false so the
        /// caller can skip the frame. Otherwise Before runs the action and then resets render
        /// targets, After does the reverse, and Replace (the default branch) runs only the action.
        /// With no action set, only the render targets are reset.
        /// </summary>
        public bool BeginDraw()
        {
            if (_graphicsDevice.Initialized)
            {
                if (_beginDrawAction != null)
                {
                    switch (_beginDrawActionSequence)
                    {
                        case DrawActionSequence.Before:
                            _beginDrawAction();
                            _graphicsDevice.ResetRenderTargets();
                            break;

                        case DrawActionSequence.After:
                            _graphicsDevice.ResetRenderTargets();
                            _beginDrawAction();
                            break;

                        default:
                            _beginDrawAction();
                            break;
                    }
                }
                else
                {
                    _graphicsDevice.ResetRenderTargets();
                }
            }

            return _graphicsDevice.Initialized;
        }

        /// <summary>
        /// Works the same way with Present as the device step. Replace runs only the action, so
        /// that action must present the frame itself. Unlike BeginDraw, it does not check
        /// Initialized.
        /// </summary>
        public void EndDraw()
        {
            if (_endDrawAction != null)
            {
                switch (_endDrawActionSequence)
                {
                    case DrawActionSequence.Before:
                        _endDrawAction();
                        _graphicsDevice.Present();
                        break;

                    case DrawActionSequence.After:
                        _graphicsDevice.Present();
                        _endDrawAction();
                        break;

                    default:
                        _endDrawAction();
                        break;
                }
            }
            else
            {
                _graphicsDevice.Present();
            }
        }

        /// <summary>
        /// Passing null for an action brings back the plain device step for that side, and its
        /// sequence is then ignored.
        /// </summary>
        public void Resequence(Action beginDrawAction, DrawActionSequence beginDrawActionSequence,
                               Action endDrawAction, DrawActionSequence endDrawActionSequence)
        {
            _beginDrawAction = beginDrawAction;
            _beginDrawActionSequence = beginDrawActionSequence;
            _endDrawAction = endDrawAction;
            _endDrawActionSequence = endDrawActionSequence;
        }

        /// <summary>
        /// A resize is requested when the view's client area differs from the new back buffer, for
        /// example an 800x480 client with a pending 1024x768 buffer.
        /// </summary>
        public void ApplyChanges()
        {
            GraphicsDeviceInformation newInfo = GetInformation();
            ApplyChanges(newInfo, _game.View.ClientBounds.Width != newInfo.PresentationParameters.BackBufferWidth || _game.View.ClientBounds.Height != newInfo.PresentationParameters.BackBufferHeight);
        }
        
        private void ApplyChanges(GraphicsDeviceInformation info, bool resize)
        {
            // Stored first because the view's EndScreenDeviceChange reads PreferredBackBufferWidth
            // and Height, and those getters read this field.
            _graphicsDeviceInformation = info;

            // The first call only creates the device, with no resetting events and no window
            // change.
            if (_graphicsDevice == null)
            {
                CreateDevice(_graphicsDeviceInformation);
            }
            else
            {
                OnDeviceResetting();

                if (resize)
                {
                    // The window is switched and resized before the device is reset, so the reset
                    // happens with the window at its new size.
                    _game.View.BeginScreenDeviceChange(_graphicsDeviceInformation.PresentationParameters.IsFullScreen);
                    _game.View.EndScreenDeviceChange(String.Empty, _graphicsDeviceInformation.PresentationParameters.BackBufferWidth, _graphicsDeviceInformation.PresentationParameters.BackBufferHeight);
                }
                _graphicsDevice.Reset(_graphicsDeviceInformation.Adapter, _graphicsDeviceInformation.PresentationParameters);
                OnDeviceReset();
            }
        }

        /// <summary>
        /// Flips the pending flag, not the applied one, and always requests a window change.
        /// </summary>
        public void ToggleFullscreen()
        {
            IsFullScreen = !_isFullscreen;
            GraphicsDeviceInformation info = GetInformation();
            
            ApplyChanges(info, true);
        }

        /// <summary>
        /// Returns a new object on each call, so an applied settings object is never changed later
        /// by the setters.
        /// </summary>
        private GraphicsDeviceInformation GetInformation()
        {
            GraphicsDeviceInformation info = new GraphicsDeviceInformation();
            info.PresentationParameters.WindowInfo = _game.View.WindowInfo;
            info.PresentationParameters.BackBufferFormat = _backBufferFormat;
            info.PresentationParameters.BackBufferWidth = _backBufferWidth;
            info.PresentationParameters.BackBufferHeight = _backBufferHeight;
            info.PresentationParameters.DepthFormat = _depthFormat;
            info.PresentationParameters.MultiSampleCount = _multiSampleCount;
            info.PresentationParameters.DisplayOrientation = _supportedOrientation;
            info.PresentationParameters.IsFullScreen = _isFullscreen;

            return info;
        }

        public void Dispose()
        {
            OnDispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path passes false and does nothing; an explicit dispose runs only once.
        /// </summary>
        void OnDispose(bool dispose)
        {
            if (dispose && !_disposed)
            {
                // Both services are removed here, each only when this instance is the one
                // registered, so that the game can take a new manager.
                if (_game != null && _game.Services.GetService(typeof(IGraphicsDeviceService)) == this)
                    _game.Services.RemoveService(typeof(IGraphicsDeviceService));
                if (_game != null && _game.Services.GetService(typeof(IGraphicsDeviceManager)) == this)
                    _game.Services.RemoveService(typeof(IGraphicsDeviceManager));

                // DeviceDisposing is raised while the device still exists, and DeviceDisposed
                // after the reference has been cleared.
                OnDeviceDisposing();

                if (_graphicsDevice != null)
                {
                    _graphicsDevice.Dispose();
                    _graphicsDevice = null;
                }

                OnDeviceDisposed();

                _disposed = true;
            }
        }

        /// <summary>
        /// Each raise helper sends EventArgs.Empty and does nothing when there are no handlers.
        /// </summary>
        void OnDeviceCreated()
        {
            if (DeviceCreated != null)
            {
                DeviceCreated(this, EventArgs.Empty);
            }
        }

        void OnDeviceDisposed()
        {
            if (DeviceDisposed != null)
            {
                DeviceDisposed(this, EventArgs.Empty);
            }
        }

        void OnDeviceDisposing()
        {
            if (DeviceDisposing != null)
            {
                DeviceDisposing(this, EventArgs.Empty);
            }
        }

        void OnDeviceReset()
        {
            if (DeviceReset != null)
            {
                DeviceReset(this, EventArgs.Empty);
            }
        }

        void OnDeviceResetting()
        {
            if (DeviceResetting != null)
            {
                DeviceResetting(this, EventArgs.Empty);
            }
        }
    }
}
