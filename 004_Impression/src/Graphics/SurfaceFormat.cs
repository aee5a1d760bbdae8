/*
 * Names the pixel formats that textures and the back buffer are declared with.
 */
namespace Impression.Graphics
{
    public enum SurfaceFormat
    {
        Color,
        Dxt1,
        Dxt1a,
        Dxt3,
        Dxt5,
        Etc1,
        Pvrtc2Bpp,
        Pvrtc4Bpp,
        PvrtcAlpha2Bpp,
        PvrtcAlpha4Bpp,
    }
}
