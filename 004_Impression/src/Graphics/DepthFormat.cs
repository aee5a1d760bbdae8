/*
 * Depth buffer formats; None is -1, and the other explicit values descend, so Depth24Stencil8 has
 * the smallest.
 */
namespace Impression.Graphics
{
    public enum DepthFormat
    {
        None = -1,
        Depth16 = 54,
        Depth24 = 51,
        Depth24Stencil8 = 48,
    }
}
