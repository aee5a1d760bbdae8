/*
 * Kinds of texture resource a sampler binding can refer to: 2D or cube.
 */
namespace Impression.Graphics
{
    internal enum ResourceType
    {
        Texture2D,
        TextureCube,
    }
}
