/*
 * Contract for creating the graphics device and bracketing each frame's drawing.
 */
namespace Impression
{
    public interface IGraphicsDeviceManager
    {
        void CreateDevice();
        bool BeginDraw();
        void EndDraw();
    }
}
