using System;
using System.Diagnostics;
using Impression.Content;

namespace Impression
{
    /// <summary>
    /// Base of a game: owns the services, the platform and its window, and runs the frame loop.
    /// </summary>
    public class Game
    {
        readonly GameServiceContainer _services = new GameServiceContainer();
        readonly GamePlatform _platform;
        readonly ContentManager _content;
        readonly Stopwatch _clock = new Stopwatch();
        TimeSpan _lastTime;
        bool _exited;

        public Game()
        {
            _platform = new LinuxAndMacGamePlatform(this);
            _content = new ContentManager(_services, "Content");
            _services.AddService(typeof(ContentManager), _content);
        }

        public GameServiceContainer Services
        {
            get { return _services; }
        }

        public ContentManager Content
        {
            get { return _content; }
        }

        public GameView View
        {
            get { return _platform.View; }
        }

        public bool IsActive
        {
            get { return _platform.IsActive; }
        }

        public bool IsMouseVisible
        {
            get { return _platform.IsMouseVisible; }
            set { _platform.IsMouseVisible = value; }
        }

        IGraphicsDeviceManager GraphicsDeviceManager
        {
            get { return (IGraphicsDeviceManager)_services.GetService(typeof(IGraphicsDeviceManager)); }
        }

        /// <summary>
        /// Creates the device, initializes and loads the game, then runs the loop until the game
        /// exits and disposes the platform, which ends the toolkit's input thread.
        /// </summary>
        public void Run()
        {
            if (GraphicsDeviceManager != null)
                GraphicsDeviceManager.CreateDevice();

            Initialize();
            LoadContent();

            _clock.Start();
            _platform.Run();
            _platform.Dispose();
        }

        public void Exit()
        {
            _platform.Exit();
        }

        /// <summary>
        /// One frame: the dispatcher's update, Update, then Draw when BeginDraw allows it.
        /// </summary>
        internal void Tick()
        {
            TimeSpan now = _clock.Elapsed;
            var gameTime = new GameTime(now, now - _lastTime);
            _lastTime = now;

            FrameworkDispatcher.Update();
            Update(gameTime);

            if (BeginDraw())
            {
                Draw(gameTime);
                EndDraw();
            }
        }

        /// <summary>
        /// The framework shuts down once, however often the platform reports the exit.
        /// </summary>
        internal void OnExiting()
        {
            if (_exited)
                return;

            _exited = true;
            FrameworkDispatcher.Shutdown();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        protected virtual bool BeginDraw()
        {
            return GraphicsDeviceManager == null || GraphicsDeviceManager.BeginDraw();
        }

        protected virtual void EndDraw()
        {
            if (GraphicsDeviceManager != null)
                GraphicsDeviceManager.EndDraw();
        }
    }
}
