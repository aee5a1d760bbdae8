/*
 * Whether triangles are drawn filled or as outlines.
 */
namespace Impression.Graphics
{
    public enum FillMode
    {
        Solid,
        Wireframe,
    }
}
