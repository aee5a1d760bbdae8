using System;
using System.IO;
using System.Runtime.InteropServices;
using StbImageSharp;

namespace Impression.Content
{
    /// <summary>
    /// Decodes a JPEG into RGB pixels, three bytes each, through StbImageSharp. Image points at
    /// them until the decoder is disposed.
    /// </summary>
    internal unsafe class JpegDecoder : IDisposable
    {
        byte[] _pixels;
        GCHandle _handle;

        public int Width { get; private set; }
        public int Height { get; private set; }

        public int ImageSize
        {
            get { return _pixels.Length; }
        }

        public byte* Image
        {
            get { return (byte*)_handle.AddrOfPinnedObject(); }
        }

        /// <summary>
        /// Whether the stream starts with JPEG's signature; its position is left where it was.
        /// </summary>
        public static bool IsJpegImage(Stream stream)
        {
            return HasSignature(stream, 0xFF, 0xD8, 0xFF);
        }

        internal static bool HasSignature(Stream stream, params byte[] signature)
        {
            long position = stream.Position;
            var head = new byte[signature.Length];
            int read = stream.Read(head, 0, head.Length);
            stream.Position = position;

            for (int i = 0; i < signature.Length; i++)
                if (read <= i || head[i] != signature[i])
                    return false;
            return true;
        }

        public void Decode(Stream stream)
        {
            ImageResult image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlue);
            Width = image.Width;
            Height = image.Height;
            _pixels = image.Data;
            _handle = GCHandle.Alloc(_pixels, GCHandleType.Pinned);
        }

        public void Dispose()
        {
            if (_handle.IsAllocated)
                _handle.Free();
            _pixels = null;
        }
    }
}
