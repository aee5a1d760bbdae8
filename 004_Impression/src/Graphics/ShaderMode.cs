/*
 * Shader stage: vertex or pixel.
 */
namespace Impression.Graphics
{
    internal enum ShaderMode
    {
        Vertex,
        Pixel,
    }
}
