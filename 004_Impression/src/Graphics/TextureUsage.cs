/*
 * Texture usage flags; Tiled is the sign bit, so a value with it set is negative when read as int.
 */
using System;

namespace Impression.Graphics
{
    [Flags]
    public enum TextureUsage
    {
        Tiled = int.MinValue,
        None = 0,
        Linear = 1 << 30,
        AutoGenerateMipMap = 1 << 10,
    }
}
