/*
 * Blend modes for sprites, valued 0 to 3 in declaration order.
 */
namespace Impression.Graphics
{
    public enum SpriteBlendMode
    {
        None = 0,
        AlphaBlend = 1,
        Additive = 2,
        PreMultiplied = 3,
    }
}
