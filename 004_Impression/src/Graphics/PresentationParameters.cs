using OpenTK.Platform;

namespace Impression.Graphics
{
    /// <summary>
    /// How a graphics device presents: back buffer, depth, multisampling and the window.
    /// </summary>
    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public DepthFormat DepthFormat { get; set; }
        public int MultiSampleCount { get; set; }
        public DisplayOrientation DisplayOrientation { get; set; }
        public bool IsFullScreen { get; set; }
        public IWindowInfo WindowInfo { get; set; }

        public PresentationParameters()
        {
        }
    }
}
