/*
 * Reads a texture's pixels back as Colors, packs them into RGBA bytes and writes them as a PNG to
 * the caller's stream; ToBytes is also used by JpegEncoder.
 */
using System;
using System.IO;
using Impression.Graphics;
using StbImageWriteSharp;

namespace Impression.Content
{
    /// <summary>
    /// Writes a texture's pixels as a PNG through StbImageWriteSharp.
    /// </summary>
    internal class PngEncoder : IDisposable
    {
        public void Encode(Texture2D texture, Stream stream)
        {
            // One Color for each pixel, so a 256x128 texture gives 32768.
            var pixels = new Color[texture.Width * texture.Height];
            texture.GetData(pixels);
            new ImageWriter().WritePng(ToBytes(pixels), texture.Width, texture.Height, ColorComponents.RedGreenBlueAlpha, stream);
        }

        /// <summary>
        /// Pixel i starts at byte i*4, in R, G, B, A order. Three pixels give 12 bytes, with the
        /// third pixel's alpha in bytes[11]; an empty array gives an empty array.
        /// </summary>
        internal static byte[] ToBytes(Color[] pixels)
        {
            var bytes = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                bytes[i * 4] = pixels[i].R;
                bytes[i * 4 + 1] = pixels[i].G;
                bytes[i * 4 + 2] = pixels[i].B;
                bytes[i * 4 + 3] = pixels[i].A;
            }
            return bytes;
        }

        public void Dispose()
        {
        }
    }
}
