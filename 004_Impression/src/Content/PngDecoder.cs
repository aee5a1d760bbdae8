using System;
using System.IO;
using Impression.Graphics;
using StbImageSharp;

namespace Impression.Content
{
    /// <summary>
    /// Decodes a PNG into a Color texture through StbImageSharp.
    /// </summary>
    internal class PngDecoder : IDisposable
    {
        /// <summary>
        /// Whether the stream starts with PNG's signature; its position is left where it was.
        /// </summary>
        public static bool IsPngImage(Stream stream)
        {
            return JpegDecoder.HasSignature(stream, 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A);
        }

        /// <summary>
        /// Builds a single-level Color texture of the image; the stream is closed afterwards
        /// unless leaveOpen.
        /// </summary>
        public Texture2D Decode(Stream stream, GraphicsDevice graphicsDevice, bool leaveOpen)
        {
            ImageResult image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
            if (!leaveOpen)
                stream.Close();

            var texture = new Texture2D(graphicsDevice, image.Width, image.Height);
            texture.SetData(image.Data);
            return texture;
        }

        public void Dispose()
        {
        }
    }
}
