/*
 * Bit flags for color channels a write may touch; All is 15, all four bits set.
 */
using System;

namespace Impression.Graphics
{
    [Flags]
    public enum ColorWriteChannels
    {
        None = 0,
        Red = 1,
        Green = 2,
        Blue = 4,
        Alpha = 8,
        All = 15
    }
}
