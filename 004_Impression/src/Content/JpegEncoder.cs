/*
 * Packs the Color pixels into RGBA bytes once, when the encoder is built, using
 * PngEncoder.ToBytes. Each Encode call writes them as a JPEG into a new memory stream and returns
 * that stream's bytes, so the same pixels can be encoded again.
 */
using System;
using System.IO;
using StbImageWriteSharp;

namespace Impression.Content
{
    /// <summary>
    /// Encodes Color pixels as a JPEG through StbImageWriteSharp.
    /// </summary>
    internal class JpegEncoder : IDisposable
    {
        readonly byte[] _pixels;
        readonly int _width;
        readonly int _height;
        readonly float _quality;

        public JpegEncoder(Color[] pixels, int width, int height, float quality)
        {
            _pixels = PngEncoder.ToBytes(pixels);
            _width = width;
            _height = height;
            _quality = quality;
        }

        public byte[] Encode()
        {
            using (var stream = new MemoryStream())
            {
                // The quality is cast to an integer, which drops its fraction, so 87.9 is written
                // as 87.
                new ImageWriter().WriteJpg(_pixels, _width, _height, ColorComponents.RedGreenBlueAlpha, stream, (int)_quality);
                return stream.ToArray();
            }
        }

        public void Dispose()
        {
        }
    }
}
