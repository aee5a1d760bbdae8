/*
 * Exposes settable PreRun and PostRun callbacks on a platform.
 */
using System;

namespace Impression
{
    public interface IAsyncPlatform
    {
        Action PreRun { get; set; }
        Action PostRun { get; set; }
    }
}
