using OpenTK;

namespace Impression.Graphics
{
    /// <summary>
    /// A display that a graphics device shows on.
    /// </summary>
    public class GraphicsAdapter
    {
        static GraphicsAdapter _defaultAdapter;
        readonly DisplayDevice _device;

        GraphicsAdapter(DisplayDevice device)
        {
            _device = device;
        }

        /// <summary>
        /// The default display.
        /// </summary>
        public static GraphicsAdapter DefaultAdapter
        {
            get { return _defaultAdapter ?? (_defaultAdapter = new GraphicsAdapter(DisplayDevice.Default)); }
        }

        /// <summary>
        /// The display's current mode.
        /// </summary>
        public DisplayMode CurrentDisplayMode
        {
            get { return new DisplayMode(_device.Width, _device.Height); }
        }
    }
}
