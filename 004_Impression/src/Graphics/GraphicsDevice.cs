using System;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
    /// <summary>
    /// An OpenGL context on the game's window.
    /// </summary>
    public class GraphicsDevice : IDisposable
    {
        GraphicsAdapter _adapter;
        PresentationParameters _presentationParameters;
        GraphicsContext _context;
        bool _initialized;

        /// <summary>
        /// Raised before the device applies new parameters, so that resources made on it can drop
        /// what they hold.
        /// </summary>
        public event EventHandler<EventArgs> DeviceResetting;

        /// <summary>
        /// Raised after the device applied new parameters.
        /// </summary>
        public event EventHandler<EventArgs> DeviceReset;

        public GraphicsDevice(GraphicsAdapter adapter, PresentationParameters presentationParameters)
        {
            _adapter = adapter;
            _presentationParameters = presentationParameters;

            int depth = 0;
            int stencil = 0;
            switch (presentationParameters.DepthFormat)
            {
                case DepthFormat.Depth16:
                    depth = 16;
                    break;
                case DepthFormat.Depth24:
                    depth = 24;
                    break;
                case DepthFormat.Depth24Stencil8:
                    depth = 24;
                    stencil = 8;
                    break;
            }
            int samples = presentationParameters.MultiSampleCount > 1 ? presentationParameters.MultiSampleCount : 0;
            var mode = new GraphicsMode(new ColorFormat(8, 8, 8, 8), depth, stencil, samples);

            _context = new GraphicsContext(mode, presentationParameters.WindowInfo);
            _context.MakeCurrent(presentationParameters.WindowInfo);
            _context.LoadAll();
            _initialized = true;
        }

        public bool Initialized
        {
            get { return _initialized; }
        }

        public PresentationParameters PresentationParameters
        {
            get { return _presentationParameters; }
        }

        /// <summary>
        /// The desktop's current mode.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return _adapter.CurrentDisplayMode; }
        }

        /// <summary>
        /// Draws to the window again, over the whole back buffer.
        /// </summary>
        public void ResetRenderTargets()
        {
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
            GL.Viewport(0, 0, _presentationParameters.BackBufferWidth, _presentationParameters.BackBufferHeight);
        }

        public void Present()
        {
            _context.SwapBuffers();
        }

        /// <summary>
        /// Applies new parameters; the context follows the window's new size.
        /// </summary>
        public void Reset(GraphicsAdapter adapter, PresentationParameters presentationParameters)
        {
            if (DeviceResetting != null)
                DeviceResetting(this, EventArgs.Empty);

            _adapter = adapter;
            _presentationParameters = presentationParameters;
            _context.Update(presentationParameters.WindowInfo);

            if (DeviceReset != null)
                DeviceReset(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            if (_context != null)
            {
                _context.Dispose();
                _context = null;
            }
            _initialized = false;
        }
    }
}
