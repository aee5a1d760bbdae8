/*
 * Abstract game window that platform views subclass to report client bounds, orientation, native
 * window info and minimized state, and to carry out screen device changes. Subclasses raise its
 * six events through the protected On helpers whenever the underlying window changes. Setting
 * Title checks the value, keeps it, and forwards it to OnSetTitle only when it differs from the
 * current one. Disposal follows the usual pattern, and the base class itself only records that
 * Dispose was called.
 */
using System;

namespace Impression
{
    public abstract class GameView : IDisposable
    {
        bool _disposed;
        string _title;

        public abstract bool AllowUserResizing { get; set; }
        public abstract Rectangle ClientBounds { get; }
        public abstract string ScreenDeviceName { get; }
        public abstract DisplayOrientation CurrentOrientation { get; }
        public abstract OpenTK.Platform.IWindowInfo WindowInfo { get; }
        public abstract bool IsMinimized { get; }

        public event EventHandler<EventArgs> Activated;
        public event EventHandler<EventArgs> ClientSizeChanged;
        public event EventHandler<EventArgs> Deactivated;
        public event EventHandler<EventArgs> OrientationChanged;
        public event EventHandler<EventArgs> Paint;
        public event EventHandler<EventArgs> ScreenDeviceNameChanged;

        protected GameView()
        {
        }

        /// <summary>
        /// The finalizer passes false, so the base OnDispose leaves IsDisposed false on this path.
        /// </summary>
        ~GameView()
        {
            OnDispose(false);
        }

        public abstract void BeginScreenDeviceChange(bool fullScreen);
        
        /// <summary>
        /// Passes the current client width and height, so the window keeps its size and only the
        /// device name and mode are applied.
        /// </summary>
        public void EndScreenDeviceChange(string screenDeviceName)
        {
            EndScreenDeviceChange(screenDeviceName, ClientBounds.Width, ClientBounds.Height);
        }
        
        public abstract void EndScreenDeviceChange(string screenDeviceName, int clientWidth, int clientHeight);

        protected void OnActivated()
        {
            if (Activated != null)
                Activated(this, EventArgs.Empty);
        }

        protected void OnDeactivated()
        {
            if (Deactivated != null)
                Deactivated(this, EventArgs.Empty);
        }

        protected void OnOrientationChanged()
        {
            if (OrientationChanged != null)
                OrientationChanged(this, EventArgs.Empty);
        }

        protected void OnPaint()
        {
            if (Paint != null)
                Paint(this, EventArgs.Empty);
        }

        protected void OnScreenDeviceNameChanged()
        {
            if (ScreenDeviceNameChanged != null)
                ScreenDeviceNameChanged(this, EventArgs.Empty);
        }

        protected void OnClientSizeChanged()
        {
            if (ClientSizeChanged != null)
                ClientSizeChanged(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            OnDispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overrides release their own resources here; the flag is set only on an explicit Dispose,
        /// and only once.
        /// </summary>
        protected virtual void OnDispose(bool dispose)
        {
            if (dispose && !_disposed)
            {
                _disposed = true;
            }
        }

        public bool IsDisposed
        {
            get { return _disposed; }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                // An empty string is rejected as well, with ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException("Title");
                // Assigning the current title again does not call OnSetTitle.
                if (value != _title)
                {
                    _title = value;
                    OnSetTitle(value);
                }
            }
        }

        protected abstract void OnSetTitle(string title);
    }
}
