/*
 * Flags for what a clear resets; Target, DepthBuffer and Stencil combine with OR.
 */
using System;

namespace Impression.Graphics
{
    [Flags]
    public enum ClearOptions
    {
        Target = 1,
        DepthBuffer = 2,
        Stencil = 4,
    }
}
