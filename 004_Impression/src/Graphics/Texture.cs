using System;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
    /// <summary>
    /// Base of the GL textures. GLTextureHandle stays below 0 until the subclass generates the
    /// texture, and goes back below 0 when the device resets.
    /// </summary>
    public abstract class Texture
    {
        internal int GLTextureHandle = -1;

        protected Texture(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
            graphicsDevice.DeviceResetting += (sender, e) => OnGraphicsDeviceResetting();
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        internal TextureTarget GLTextureTarget { get; set; }

        public SurfaceFormat SurfaceFormat { get; protected set; }

        public int LevelCount { get; protected set; }

        public string Name { get; set; }

        /// <summary>
        /// Drops the GL texture, so that the subclass makes a new one and replays its data.
        /// </summary>
        protected virtual void OnGraphicsDeviceResetting()
        {
            if (GLTextureHandle >= 0)
            {
                GL.DeleteTexture(GLTextureHandle);
                GLTextureHandle = -1;
            }
        }
    }
}
