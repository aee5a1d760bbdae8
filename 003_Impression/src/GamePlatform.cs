using System;

namespace Impression
{
    /// <summary>
    /// Base of the platform that owns the game's window and drives its loop.
    /// </summary>
    public abstract class GamePlatform : IDisposable
    {
        bool _disposed;
        bool _isMouseVisible;

        protected GamePlatform(Game game)
        {
            Game = game;
        }

        public Game Game { get; private set; }

        public GameView View { get; protected set; }

        public bool IsActive { get; protected set; }

        public bool IsDisposed
        {
            get { return _disposed; }
        }

        public bool IsMouseVisible
        {
            get { return _isMouseVisible; }
            set
            {
                _isMouseVisible = value;
                OnMouseVisibleChanged();
            }
        }

        /// <summary>
        /// Runs the loop until Exit is called or the window closes.
        /// </summary>
        public abstract void Run();

        public abstract void Exit();

        protected virtual void OnMouseVisibleChanged()
        {
        }

        /// <summary>
        /// Runs one frame of the game.
        /// </summary>
        protected void OnIdle()
        {
            Game.Tick();
        }

        protected void OnExiting()
        {
            Game.OnExiting();
        }

        /// <summary>
        /// Called after the view gained focus; IsActive is already true.
        /// </summary>
        protected virtual void OnActivated()
        {
        }

        /// <summary>
        /// Called after the view lost focus; IsActive is already false.
        /// </summary>
        protected virtual void OnDeactivated()
        {
        }

        public void Dispose()
        {
            OnDispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void OnDispose(bool dispose)
        {
            _disposed = true;
        }
    }
}
