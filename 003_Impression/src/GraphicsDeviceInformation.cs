/*
 * Pairs a graphics adapter with presentation parameters; a new instance starts on the default
 * adapter with fresh parameters, which the device manager then fills in.
 */
using Impression.Graphics;

namespace Impression
{
    public class GraphicsDeviceInformation
    {
        public GraphicsAdapter Adapter
        {
            get;
            set;
        }

        public PresentationParameters PresentationParameters
        {
            get;
            set;
        }

        public GraphicsDeviceInformation()
        {
            Adapter = GraphicsAdapter.DefaultAdapter;
            PresentationParameters = new PresentationParameters();
        }
    }
}
