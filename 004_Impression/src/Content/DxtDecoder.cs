/*
 * Expands DXT1, DXT3 and DXT5 block-compressed texture data into a flat RGBA buffer of width *
 * height * 4 bytes, row-major, with one byte each for red, green, blue and alpha. Each format has
 * a byte-array entry point that wraps the data in a MemoryStream, and a stream entry point that
 * walks the 4x4 blocks row by row, left to right, handing each block to a per-format block
 * decoder. The block decoders read from the shared BinaryReader in sequence, so the block order in
 * the stream must match that loop. All three formats expand their 5:6:5 color endpoints through
 * ConvertRgb565ToRgb888.
 */
using System;
using System.IO;

namespace Impression.Content
{
    /// <summary>
    /// A class to help decode Dxt1, Dxt3, and Dxt5 compressed textures.
    /// </summary>
    public static class DxtDecoder
    {
        /// <summary>
        /// Decodes Dxt1 compressed texture data.
        /// </summary>
        public static byte[] DecodeDxt1(byte[] data, int width, int height)
        {
            using (var stream = new MemoryStream(data))
            {
                return DecodeDxt1(stream, width, height);
            }
        }

        /// <summary>
        /// Decodes Dxt1 compressed texture data from a stream.
        /// </summary>
        public static byte[] DecodeDxt1(Stream stream, int width, int height)
        {
            // The output is sized for the exact image, not the padded block grid; pixels of edge
            // blocks that lie past width or height are dropped when written.
            byte[] imageData = new byte[width * height * 4];

            // Disposing this BinaryReader also closes the stream passed in, so callers cannot read
            // from it afterwards.
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // Rounds up to whole blocks: a width of 5 gives (5 + 3) / 4 = 2 blocks, and the
                // second block covers columns 4 to 7 with only column 4 kept. The stream must
                // therefore hold blockWidth * blockHeight blocks of 8 bytes each for DXT1.
                int blockWidth = (width + 3) / 4;
                int blockHeight = (height + 3) / 4;

                for (int i = 0; i < blockHeight; ++i)
                {
                    for (int j = 0; j < blockWidth; ++j)
                    {
                        // j is the block column and i the block row, passed on as x and y.
                        DecodeDxt1Block(reader, j, i, blockWidth, width, height, imageData);
                    }
                }
            }

            return imageData;
        }

        // Decodes a dxt1 block
        private static void DecodeDxt1Block(BinaryReader reader, int x, int y, int blockCountX, int width, int height, byte[] imageData)
        {
            // This initial part of the decoding is the same as for Dxt3 and Dxt5
            ushort c0 = reader.ReadUInt16();
            ushort c1 = reader.ReadUInt16();

            // Endpoints are expanded to 8 bits per channel first, so the blended colors below are
            // computed on full-range values.
            byte r0, g0, b0, r1, g1, b1;
            ConvertRgb565ToRgb888(c0, out r0, out g0, out b0);
            ConvertRgb565ToRgb888(c1, out r1, out g1, out b1);

            // 4x4 block of 2 bit codes for colors
            uint codes = reader.ReadUInt32();

            // Each DXT1 block is 8 bytes: the two endpoint colors and 32 bits of 2-bit indices; i
            // runs over the block's rows and j over its columns.
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    byte finalR = 0, finalG = 0, finalB = 0;
                    byte finalA = 255;

                    // Pixel (row i, column j) uses the two bits starting at 2 * (4 * i + j), so
                    // the first pixel sits in the lowest two bits; for row 1, column 2 the shift
                    // is 12.
                    uint code = (codes >> (2 * (4 * i + j))) & 0x03;

                    // For DXT1, alpha transparency is encoded in the block.
                    // If c0 > c1 then we have no transparent pixels and c2 and c3 are inbetween points
                    if (c0 > c1)
                    {
                        // Four-color mode: with r0 = 255 and r1 = 0, code 2 gives (2 * 255 + 0) /
                        // 3 = 170 and code 3 gives (255 + 0) / 3 = 85, with the same weights for
                        // green and blue.
                        switch (code)
                        {
                            case 0:
                                finalR = r0;
                                finalG = g0;
                                finalB = b0;
                                break;
                            case 1:
                                finalR = r1;
                                finalG = g1;
                                finalB = b1;
                                break;
                            case 2:
                                finalR = (byte)((2 * r0 + r1) / 3);
                                finalG = (byte)((2 * g0 + g1) / 3);
                                finalB = (byte)((2 * b0 + b1) / 3);
                                break;
                            case 3:
                                finalR = (byte)((r0 + 2 * r1) / 3);
                                finalG = (byte)((g0 + 2 * g1) / 3);
                                finalB = (byte)((b0 + 2 * b1) / 3);
                                break;
                        }
                    }
                    // Otherwise we dont have all 4 solid points, instead we get 3 + transparent
                    else
                    {
                        // Three-color mode is chosen whenever c0 <= c1, equal endpoints included.
                        // Code 2 is the midpoint, (255 + 0) / 2 = 127 for the same endpoints, and
                        // code 3 is a fully transparent black pixel.
                        switch (code)
                        {
                            case 0:
                                finalR = r0;
                                finalG = g0;
                                finalB = b0;
                                break;
                            case 1:
                                finalR = r1;
                                finalG = g1;
                                finalB = b1;
                                break;
                            case 2:
                                finalR = (byte)((r0 + r1) / 2);
                                finalG = (byte)((g0 + g1) / 2);
                                finalB = (byte)((b0 + b1) / 2);
                                break;
                            case 3:
                                finalR = 0;
                                finalG = 0;
                                finalB = 0;
                                finalA = 0;
                                break;
                        }
                    }

                    // Converts the in-block position to image coordinates: column 3 of block x = 1
                    // lands at x = 7.
                    int finalX = (x * 4) + j;
                    int finalY = (y * 4) + i;

                    // Pixels of partial edge blocks that fall outside the image are not written,
                    // but the whole block has already been read, so the stream stays aligned.
                    if (finalX < width && finalY < height)
                    {
                        // Four bytes per pixel in row-major order: pixel (2, 1) in a 10-wide image
                        // starts at (1 * 10 + 2) * 4 = 48.
                        int offset = ((finalY * width) + finalX) * 4;

                        imageData[offset + 0] = finalR;
                        imageData[offset + 1] = finalG;
                        imageData[offset + 2] = finalB;
                        imageData[offset + 3] = finalA;
                    }
                }
            }
        }

        /// <summary>
        /// Decodes Dxt3 compressed texture data.
        /// </summary>
        public static byte[] DecodeDxt3(byte[] data, int width, int height)
        {
            using (var stream = new MemoryStream(data))
            {
                return DecodeDxt3(stream, width, height);
            }
        }

        /// <summary>
        /// Decodes Dxt3 compressed texture data from a stream.
        /// </summary>
        public static byte[] DecodeDxt3(Stream stream, int width, int height)
        {
            byte[] imageData = new byte[width * height * 4];

            using (BinaryReader reader = new BinaryReader(stream))
            {
                // Uses the same block grid as DXT1, but each DXT3 block is 16 bytes: 8 bytes of
                // explicit alpha followed by an 8-byte color block.
                int blockWidth = (width + 3) / 4;
                int blockHeight = (height + 3) / 4;

                for (int i = 0; i < blockHeight; ++i)
                {
                    for (int j = 0; j < blockWidth; ++j)
                    {
                        DecodeDxt3Block(reader, j, i, blockWidth, width, height, imageData);
                    }
                }
            }

            return imageData;
        }

        // Decodes a dxt3 block
        private static void DecodeDxt3Block(BinaryReader reader, int x, int y, int blockCountX, int width, int height, byte[] imageData)
        {
            // Sixteen 4-bit alpha values, two per byte, in the same pixel order as the color
            // indices.
            byte a0 = reader.ReadByte();
            byte a1 = reader.ReadByte();
            byte a2 = reader.ReadByte();
            byte a3 = reader.ReadByte();
            byte a4 = reader.ReadByte();
            byte a5 = reader.ReadByte();
            byte a6 = reader.ReadByte();
            byte a7 = reader.ReadByte();

            ushort c0 = reader.ReadUInt16();
            ushort c1 = reader.ReadUInt16();

            // Convert to R8G8B8
            byte r0, g0, b0, r1, g1, b1;
            ConvertRgb565ToRgb888(c0, out r0, out g0, out b0);
            ConvertRgb565ToRgb888(c1, out r1, out g1, out b1);

            // 4x4 block of 2 bit codes for colors
            uint codes = reader.ReadUInt32();
            // Counts pixels in loop order from 0 to 15 to pick the current pixel's nibble: even
            // indices take the low nibble and odd indices the high nibble of byte index / 2.
            int alphaCodeIndex = 0;

            // Dxt3 packs alpha at 4 bits per pixel, low nibble of each byte first

            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    byte finalAlpha = 0;
                    byte finalR = 0, finalG = 0, finalB = 0;

                    // Unlike DXT1, the color index is always read in four-color mode whatever the
                    // order of c0 and c1, since transparency comes from the alpha nibbles.
                    byte positionCode = (byte)((codes >> 2 * (4 * i + j)) & 0x03);

                    // Each nibble is widened to 8 bits by repeating it in both halves, which
                    // equals nibble * 17: 0xA becomes 0xAA = 170, 0xF becomes 255 and 0 stays 0.
                    switch(alphaCodeIndex)
                    {
                        case 0: finalAlpha = (byte)(((a0 & 0x0F) << 4) | (a0 & 0x0F)); break;
                        case 1: finalAlpha = (byte)(((a0 & 0xF0)) | ((a0 & 0xF0) >> 4)); break;
                        case 2: finalAlpha = (byte)(((a1 & 0x0F) << 4) | (a1 & 0x0F)); break;
                        case 3: finalAlpha = (byte)(((a1 & 0xF0)) | ((a1 & 0xF0) >> 4)); break;
                        case 4: finalAlpha = (byte)(((a2 & 0x0F) << 4) | (a2 & 0x0F)); break;
                        case 5: finalAlpha = (byte)(((a2 & 0xF0)) | ((a2 & 0xF0) >> 4)); break;
                        case 6: finalAlpha = (byte)(((a3 & 0x0F) << 4) | (a3 & 0x0F)); break;
                        case 7: finalAlpha = (byte)(((a3 & 0xF0)) | ((a3 & 0xF0) >> 4)); break;
                        case 8: finalAlpha = (byte)(((a4 & 0x0F) << 4) | (a4 & 0x0F)); break;
                        case 9: finalAlpha = (byte)(((a4 & 0xF0)) | ((a4 & 0xF0) >> 4)); break;
                        case 10: finalAlpha = (byte)(((a5 & 0x0F) << 4) | (a5 & 0x0F)); break;
                        case 11: finalAlpha = (byte)(((a5 & 0xF0)) | ((a5 & 0xF0) >> 4)); break;
                        case 12: finalAlpha = (byte)(((a6 & 0x0F) << 4) | (a6 & 0x0F)); break;
                        case 13: finalAlpha = (byte)(((a6 & 0xF0)) | ((a6 & 0xF0) >> 4)); break;
                        case 14: finalAlpha = (byte)(((a7 & 0x0F) << 4) | (a7 & 0x0F)); break;
                        case 15: finalAlpha = (byte)(((a7 & 0xF0)) | ((a7 & 0xF0) >> 4)); break;
                    }

                    alphaCodeIndex++;

                    // Colors are same as Dxt1 without alpha
                    switch (positionCode)
                    {
                        case 0:
                            finalR = r0;
                            finalG = g0;
                            finalB = b0;
                            break;
                        case 1:
                            finalR = r1;
                            finalG = g1;
                            finalB = b1;
                            break;
                        case 2:
                            finalR = (byte)((2 * r0 + r1) / 3);
                            finalG = (byte)((2 * g0 + g1) / 3);
                            finalB = (byte)((2 * b0 + b1) / 3);
                            break;
                        case 3:
                            finalR = (byte)((r0 + 2 * r1) / 3);
                            finalG = (byte)((g0 + 2 * g1) / 3);
                            finalB = (byte)((b0 + 2 * b1) / 3);
                            break;
                    }

                    int finalX = (x * 4) + j;
                    int finalY = (y * 4) + i;

                    // Clipping and layout match DecodeDxt1Block; only the alpha source differs.
                    if (finalX < width && finalY < height)
                    {
                        int offset = ((finalY * width) + finalX) * 4;

                        imageData[offset + 0] = finalR;
                        imageData[offset + 1] = finalG;
                        imageData[offset + 2] = finalB;
                        imageData[offset + 3] = finalAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Decodes Dxt5 compressed texture data.
        /// </summary>
        public static byte[] DecodeDxt5(byte[] data, int width, int height)
        {
            using (var stream = new MemoryStream(data))
            {
                return DecodeDxt5(stream, width, height);
            }
        }

        /// <summary>
        /// Decodes Dxt5 compressed texture data from a stream.
        /// </summary>
        public static byte[] DecodeDxt5(Stream stream, int width, int height)
        {
            byte[] imageData = new byte[width * height * 4];

            using (BinaryReader reader = new BinaryReader(stream))
            {
                // DXT5 blocks are also 16 bytes: two 8-bit alpha endpoints, 6 bytes of alpha
                // indices and an 8-byte color block.
                int blockWidth = (width + 3) / 4;
                int blockHeight = (height + 3) / 4;

                for (int i = 0; i < blockHeight; ++i)
                {
                    for (int j = 0; j < blockWidth; ++j)
                    {
                        DecodeDxt5Block(reader, j, i, blockWidth, width, height, imageData);
                    }
                }
            }

            return imageData;
        }

        // Decodes a dxt5 block
        private static void DecodeDxt5Block(BinaryReader reader, int x, int y, int blockCountX, int width, int height, byte[] imageData)
        {
            byte a0 = reader.ReadByte();
            byte a1 = reader.ReadByte();

            // 48-bits containing sixteen 3-bit alpha index values
            ulong alphaBits = reader.ReadByte();
            // The six index bytes are assembled little-endian, so the first byte holds the lowest
            // bits of the 48-bit value.
            alphaBits += ((ulong)reader.ReadByte()) << 8;
            alphaBits += ((ulong)reader.ReadByte()) << 16;
            alphaBits += ((ulong)reader.ReadByte()) << 24;
            alphaBits += ((ulong)reader.ReadByte()) << 32;
            alphaBits += ((ulong)reader.ReadByte()) << 40;

            ushort c0 = reader.ReadUInt16();
            ushort c1 = reader.ReadUInt16();

            byte r0, g0, b0;
            ConvertRgb565ToRgb888(c0, out r0, out g0, out b0);

            byte r1, g1, b1;
            ConvertRgb565ToRgb888(c1, out r1, out g1, out b1);

            // 4x4 block of 2 bit code position indices (1 byte per row)
            uint codes = reader.ReadUInt32();

            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    byte finalAlpha = 0;
                    byte finalR = 0, finalG = 0, finalB = 0;
                    
                    byte colorCode = (byte)((codes >> 2 * (4 * i + j)) & 0x03);
                    // Each pixel's alpha index is the 3 bits starting at 3 * (4 * i + j); pixel
                    // (row 1, column 1) uses bits 15 to 17, which straddle the second and third
                    // bytes, hence the 64-bit assembly.
                    uint alphaCode = (uint)((alphaBits >> 3 * (4 * i + j)) & 0x07);

                    // Alpha:
                    if (alphaCode == 0)
                        finalAlpha = a0;
                    else if (alphaCode == 1)
                        finalAlpha = a1;
                    else
                    {
                        // Eight-value mode: codes 2 to 7 blend toward a1 in sevenths, so with a0 =
                        // 255 and a1 = 0, code 2 gives (6 * 255) / 7 = 218 and code 7 gives 255 /
                        // 7 = 36. Otherwise, including equal endpoints, codes 2 to 5 blend in
                        // fifths: with a0 = 0 and a1 = 255, code 2 gives 255 / 5 = 51, and codes 6
                        // and 7 are fixed at 0 and 255.
                        if (a0 > a1)
                            finalAlpha = (byte)((((8 - alphaCode) * a0) + ((alphaCode - 1) * a1)) / 7);
                        else
                        {
                            // If alpha code is 6 or 7, dxt5 alpha can be fully transparent (0) or fully opaque (255)
                            if (alphaCode == 6)
                                finalAlpha = 0;
                            else if (alphaCode == 7)
                                finalAlpha = 255;
                            else
                                finalAlpha = (byte)((((6 - alphaCode) * a0) + ((alphaCode - 1) * a1)) / 5);
                        }
                    }

                    // Color decoding uses DXT1's four-color mode whatever the endpoint order, as
                    // in DXT3.
                    switch (colorCode)
                    {
                        case 0:
                            finalR = r0;
                            finalG = g0;
                            finalB = b0;
                            break;
                        case 1:
                            finalR = r1;
                            finalG = g1;
                            finalB = b1;
                            break;
                        case 2:
                            finalR = (byte)((2 * r0 + r1) / 3);
                            finalG = (byte)((2 * g0 + g1) / 3);
                            finalB = (byte)((2 * b0 + b1) / 3);
                            break;
                        case 3:
                            finalR = (byte)((r0 + 2 * r1) / 3);
                            finalG = (byte)((g0 + 2 * g1) / 3);
                            finalB = (byte)((b0 + 2 * b1) / 3);
                            break;
                    }

                    int finalX = (x * 4) + j;
                    int finalY = (y * 4) + i;

                    if (finalX < width && finalY < height)
                    {
                        int offset = ((finalY * width) + finalX) * 4;

                        imageData[offset + 0] = finalR;
                        imageData[offset + 1] = finalG;
                        imageData[offset + 2] = finalB;
                        imageData[offset + 3] = finalAlpha;
                    }
                }
            }
        }

        // Converts 16-bit RGB color into 24-bit RGB color
        private static void ConvertRgb565ToRgb888(ushort color, out byte r, out byte g, out byte b)
        {
            // Scales each field to 0..255 with rounding, using an integer approximation of value *
            // 255 / max. For red 31, temp = 31 * 255 + 16 = 7921, then (247 + 7921) / 32 = 255,
            // and 0 maps to 0. Red is the top 5 bits, green the middle 6 (divisor 64) and blue the
            // low 5.
            int temp = (color >> 11) * 255 + 16;
            r = (byte)((temp / 32 + temp) / 32);
            temp = ((color & 0x07E0) >> 5) * 255 + 32;
            g = (byte)((temp / 64 + temp) / 64);
            temp = (color & 0x001F) * 255 + 16;
            b = (byte)((temp / 32 + temp) / 32);
        }
    }
}
