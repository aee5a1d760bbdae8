/*
 * Sprite mirroring flags; both flips can be set together as 3.
 */
using System;

namespace Impression.Graphics
{
    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1,
        FlipVertically = 2,
    }
}
