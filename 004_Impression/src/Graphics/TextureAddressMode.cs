/*
 * How texture coordinates outside the texture are handled: wrap, clamp or mirror.
 */
namespace Impression.Graphics
{
    public enum TextureAddressMode
    {
        Wrap = 0,
        Clamp = 1,
        Mirror = 2,
    }
}
