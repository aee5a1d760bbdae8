/*
 * Reads a two-dimensional texture from compiled content: a header of format, width, height and mip
 * level count, then one length-prefixed byte block per level. When the hardware lacks
 * block-compression support, DXT formats are created as Color textures and their levels are
 * decoded to raw pixels by DxtDecoder. Each level's bytes then go to SetData in level order.
 */
using System;

namespace Impression.Content
{
    public class Texture2DReader : ContentTypeReader<Graphics.Texture2D>
    {
        #region Construstor

        public Texture2DReader()
            : base() { }

        #endregion

        #region Implementation

        protected override Graphics.Texture2D Read(ContentReader input, Graphics.Texture2D existingInstance)
        {
            Graphics.IGraphicsDeviceService service = (Graphics.IGraphicsDeviceService)input.ContentManager.Services.GetService(typeof(Graphics.IGraphicsDeviceService));
            if (service == null)
            {
                throw new InvalidOperationException("GrahicsDevice is not found");
            }

            // The header fields are read in stream order, and the format integer is cast straight
            // to SurfaceFormat.
            Graphics.SurfaceFormat format = (Graphics.SurfaceFormat)input.ReadInt32();
            int width = input.ReadInt32();
            int height = input.ReadInt32();
            int levelCount = input.ReadInt32();

            // Picks the format the texture is created with: without S3TC support Dxt1, Dxt3 and
            // Dxt5 fall back to Color, and without DXT1 support Dxt1 and Dxt1a do as well.
            Graphics.SurfaceFormat convertedFormat = format;
            if (!Graphics.GraphicsCapabilities.SupportsS3tc)
            {
                if (format == Graphics.SurfaceFormat.Dxt1 || format == Graphics.SurfaceFormat.Dxt3 || format == Graphics.SurfaceFormat.Dxt5)
                {
                    convertedFormat = Graphics.SurfaceFormat.Color;
                }
            }

            if (!Graphics.GraphicsCapabilities.SupportsDxt1)
            {
                if (format == Graphics.SurfaceFormat.Dxt1 || format == Graphics.SurfaceFormat.Dxt1a)
                {
                    convertedFormat = Graphics.SurfaceFormat.Color;
                }
            }
            
            // Mipmaps are requested only when more than one level is stored.
            Graphics.Texture2D texture = new Graphics.Texture2D(service.GraphicsDevice, width, height, levelCount > 1, convertedFormat);
            texture.Name = input.AssetName;

            for (int level = 0; level < levelCount; level++)
            {
                int dataSize = input.ReadInt32();
                byte[] data = input.ReadBytes(dataSize);

                // Decoding is skipped when S3TC is supported, or when DXT1 is supported and the
                // format is Dxt1 or Dxt1a; in every other case it is attempted.
                bool convertRequired = true;
                if (Graphics.GraphicsCapabilities.SupportsS3tc)
                {
                    convertRequired = false;
                }
                if (Graphics.GraphicsCapabilities.SupportsDxt1)
                {
                    if (format == Graphics.SurfaceFormat.Dxt1 || format == Graphics.SurfaceFormat.Dxt1a)
                    {
                        convertRequired = false;
                    }
                }

                // Formats with no case here are uploaded exactly as read. Each level is decoded
                // at its own size, which halves per level but never drops below 1.
                if (convertRequired)
                {
                    // Example: a 256 by 64 texture at level 3 decodes at 32 by 8, while a texture
                    // 4 wide at level 3 gives 4 >> 3 = 0, raised to 1.
                    int levelWidth = Math.Max(width >> level, 1);
                    int levelHeight = Math.Max(height >> level, 1);
                    switch (format)
                    {
                        // Dxt1a blocks are Dxt1 blocks whose three-colour mode gives transparency.
                        case Graphics.SurfaceFormat.Dxt1:
                        case Graphics.SurfaceFormat.Dxt1a:
                            data = DxtDecoder.DecodeDxt1(data, levelWidth, levelHeight);
                            // The upload length must follow the decoded buffer, not the compressed
                            // size read from the stream.
                            dataSize = data.Length;
                            break;
                        case Graphics.SurfaceFormat.Dxt3:
                            data = DxtDecoder.DecodeDxt3(data, levelWidth, levelHeight);
                            dataSize = data.Length;
                            break;
                        case Graphics.SurfaceFormat.Dxt5:
                            data = DxtDecoder.DecodeDxt5(data, levelWidth, levelHeight);
                            dataSize = data.Length;
                            break;
                    }
                }

                // Uploads dataSize bytes from the start of data into this mip level.
                texture.SetData<byte>(level, null, data, 0, dataSize);
            }

            return texture;
        }

        #endregion
    }
}
