/*
 * Primitive topologies: triangle list and strip, and line list and strip.
 */
namespace Impression.Graphics
{
    public enum PrimitiveType
    {
        TriangleList = 0,
        TriangleStrip = 1,
        LineList = 2,
        LineStrip = 3,
    }
}
