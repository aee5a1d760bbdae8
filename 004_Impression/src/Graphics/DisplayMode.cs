namespace Impression.Graphics
{
    /// <summary>
    /// The size of a display's mode in pixels.
    /// </summary>
    public class DisplayMode
    {
        public int Width { get; private set; }
        public int Height { get; private set; }

        public DisplayMode(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
