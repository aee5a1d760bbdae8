/*
 * Tells whether the GL context offers S3TC and DXT1 texture compression by searching its
 * extensions string, which is fetched once on the framework dispatcher and cached.
 */
using System;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
    /// <summary>
    /// What the device's GL supports, read once from its extensions.
    /// </summary>
    public static class GraphicsCapabilities
    {
        static string _extensions;

        static bool HasExtension(string name)
        {
            // A null string is cached as empty, so every later check returns false instead of
            // throwing.
            if (_extensions == null)
                FrameworkDispatcher.Invoke(() => _extensions = GL.GetString(StringName.Extensions) ?? string.Empty);
            return _extensions.Contains(name);
        }

        public static bool SupportsS3tc
        {
            get { return HasExtension("GL_EXT_texture_compression_s3tc"); }
        }

        public static bool SupportsDxt1
        {
            // The S3TC extension covers DXT1, so either extension is enough.
            get { return SupportsS3tc || HasExtension("GL_EXT_texture_compression_dxt1"); }
        }
    }
}
