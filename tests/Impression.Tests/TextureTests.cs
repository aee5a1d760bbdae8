/*
 * Exercises pixel transfer for Texture2D and TextureCube on a live OpenGL device. It covers whole
 * levels and rectangles, mip levels, compressed blocks, argument checks, PNG and JPEG streams,
 * content assets and the software DXT decoders. Each test builds its own Game and device through
 * CreateGraphics, writes known data, and reads it back through GetData or straight from GL with
 * the texture bound. Some tests resize the back buffer or call ApplyChanges and then check that
 * the contents survived. One test empties the private extension list in GraphicsCapabilities to
 * take the path without S3TC, and puts the field back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Impression.Content;
using Impression.Graphics;
using OpenTK.Graphics.OpenGL;
using StbImageWriteSharp;
using Xunit;

namespace Impression.Tests
{
    public class TextureTests
    {
        /// <summary>
        /// Creates the device at once, so the tests can use GraphicsDevice right away.
        /// </summary>
        static GraphicsDeviceManager CreateGraphics(Game game)
        {
            var graphics = new GraphicsDeviceManager(game);
            graphics.CreateDevice();
            return graphics;
        }

        /// <summary>
        /// Gives count ints, each index from first times a fixed constant. The product wraps in
        /// unchecked arithmetic. Different starts give each face or level its own values.
        /// </summary>
        static int[] Pixels(int count, int first)
        {
            return Enumerable.Range(first, count).Select(i => i * 0x01030507).ToArray();
        }

        [Fact]
        public void Texture2DDataRoundTripsByRegionAndAfterReset()
        {
            var graphics = CreateGraphics(new Game());
            var texture = new Texture2D(graphics.GraphicsDevice, 4, 3);
            int[] pixels = Pixels(12, 1);
            texture.SetData(pixels);
            var back = new int[12];
            texture.GetData(back);
            Assert.Equal(pixels, back);

            // In the 4-wide texture, region (1, 1, 3, 2) covers columns 1 to 3 of rows 1 and 2,
            // which are indices 5, 6, 7 and 9, 10, 11.
            var region = new Rectangle(1, 1, 3, 2);
            var part = new int[6];
            texture.GetData(0, region, part, 0, 6);
            Assert.Equal(new[] { pixels[5], pixels[6], pixels[7], pixels[9], pixels[10], pixels[11] }, part);

            texture.SetData(0, region, new[] { -1, -2, -3, -4, -5, -6 }, 0, 6);
            texture.GetData(back);
            // The region write replaces exactly those six indices and leaves the rest of the
            // upload as it was.
            int[] written = { pixels[0], pixels[1], pixels[2], pixels[3], pixels[4], -1, -2, -3, pixels[8], -4, -5, -6 };
            Assert.Equal(written, back);

            // A start index leaves the elements before it as they were.
            var shifted = new int[14];
            texture.GetData(shifted, 2, 12);
            Assert.Equal(new[] { 0, 0 }.Concat(written), shifted);
            var shiftedPart = new int[8];
            // For a region read, start index 2 puts the six pixels after two untouched zeros.
            texture.GetData(0, region, shiftedPart, 2, 6);
            Assert.Equal(new[] { 0, 0, -1, -2, -3, -4, -5, -6 }, shiftedPart);

            var mipmapped = new Texture2D(graphics.GraphicsDevice, 256, 100, true, SurfaceFormat.Color);
            // 256 halves down to 1 in eight steps, giving 9 levels. The shorter side of 100 does
            // not lower the count, and swapping the sides gives the same.
            Assert.Equal(9, mipmapped.LevelCount);
            Assert.Equal(9, new Texture2D(graphics.GraphicsDevice, 100, 256, true, SurfaceFormat.Color).LevelCount);
            int[] large = Pixels(256 * 100, 7);
            mipmapped.SetData(large);
            // A new back-buffer size applied through ApplyChanges resets the device. Both textures
            // are then read again.
            graphics.PreferredBackBufferWidth = 640;
            graphics.PreferredBackBufferHeight = 400;
            graphics.ApplyChanges();
            var largeBack = new int[large.Length];
            mipmapped.GetData(largeBack);
            Assert.Equal(large, largeBack);
            // The reset replays the whole upload and then the region written over it.
            var afterReset = new int[12];
            texture.GetData(afterReset);
            Assert.Equal(written, afterReset);
        }

        [Fact]
        public void RegionsOfAMipLevelAreReadWithThatLevelsWidth()
        {
            GraphicsDevice device = CreateGraphics(new Game()).GraphicsDevice;
            var texture = new Texture2D(device, 8, 4, true, SurfaceFormat.Color);
            int[] level1 = Pixels(8, 1);
            // A null rectangle writes the whole of level 1, which for an 8x4 texture is 4x2, or 8
            // pixels.
            texture.SetData(1, null, level1, 0, 8);
            var part = new int[4];
            // With rows 4 wide, region (1, 0, 2, 2) is indices 1, 2, 5 and 6. Rows 8 wide would
            // reach past the 8 elements written.
            texture.GetData(1, new Rectangle(1, 0, 2, 2), part, 0, 4);
            Assert.Equal(new[] { level1[1], level1[2], level1[5], level1[6] }, part);

            var cube = new TextureCube(device, 4, true, SurfaceFormat.Color);
            int[] face1 = Pixels(4, 1);
            // A cube of size 4 has a 2x2 level 1. Column 1 of both rows is indices 1 and 3, and
            // only the first two elements of part are checked.
            cube.SetData(CubeMapFace.NegativeY, 1, null, face1, 0, 4);
            cube.GetData(CubeMapFace.NegativeY, 1, new Rectangle(1, 0, 1, 2), part, 0, 2);
            Assert.Equal(new[] { face1[1], face1[3] }, part.Take(2));
        }

        [Fact]
        public void RegionsOfCompressedTexturesAreWritten()
        {
            GraphicsDevice device = CreateGraphics(new Game()).GraphicsDevice;
            // One 8-byte DXT1 block. The 8x8 texture holds 2x2 such blocks, 32 bytes in all, which
            // is the length of stored.
            byte[] block = { 0x00, 0xF8, 0x1F, 0x00, 0x55, 0xAA, 0x55, 0xAA };
            var stored = new byte[32];

            var texture = new Texture2D(device, 8, 8, false, SurfaceFormat.Dxt1);
            // Region (4, 0, 4, 4) is block column 1 of block row 0, so the block lands at bytes 8
            // to 15 of the level.
            texture.SetData(0, new Rectangle(4, 0, 4, 4), block, 0, 8);
            // The level is fetched straight from GL, so this checks what reached the driver.
            GL.BindTexture(TextureTarget.Texture2D, texture.GLTextureHandle);
            GL.GetCompressedTexImage(TextureTarget.Texture2D, 0, stored);
            Assert.Equal(block, stored.Skip(8).Take(8));

            var cube = new TextureCube(device, 8, false, SurfaceFormat.Dxt1);
            // On the positive-Z face, region (0, 4, 4, 4) is block row 1, column 0. That is the
            // third block, at bytes 16 to 23.
            cube.SetData(CubeMapFace.PositiveZ, 0, new Rectangle(0, 4, 4, 4), block, 0, 8);
            GL.BindTexture(TextureTarget.TextureCubeMap, cube.GLTextureHandle);
            GL.GetCompressedTexImage(TextureTarget.TextureCubeMapPositiveZ, 0, stored);
            Assert.Equal(block, stored.Skip(16).Take(8));
        }

        [Fact]
        public void Texture2DDataRefusesMissingOrTooShortArrays()
        {
            var texture = new Texture2D(CreateGraphics(new Game()).GraphicsDevice, 4, 3);

            // A null array is refused with ArgumentNullException for both directions.
            Assert.Throws<ArgumentNullException>(() => texture.SetData<int>(null, 0, 0));
            Assert.Throws<ArgumentNullException>(() => texture.GetData<int>(null, 0, 0));
            // Start 4 plus 9 elements needs 13 slots in a 12-element array.
            Assert.Throws<ArgumentOutOfRangeException>(() => texture.GetData(new int[12], 4, 9));
            // Start plus int.MaxValue overflows int, and the call is still refused instead of
            // wrapping to a small count.
            Assert.Throws<ArgumentOutOfRangeException>(() => texture.GetData(new int[12], 1, int.MaxValue));
        }

        [Fact]
        public void Texture2DReadsAndWritesPngAndJpeg()
        {
            GraphicsDevice device = CreateGraphics(new Game()).GraphicsDevice;
            // 5x3 RGBA is 60 bytes. i * 17 + 3 wraps as a byte, so the channels spread over the
            // whole byte range.
            byte[] rgba = Enumerable.Range(0, 5 * 3 * 4).Select(i => (byte)(i * 17 + 3)).ToArray();
            var png = new MemoryStream();
            new ImageWriter().WritePng(rgba, 5, 3, ColorComponents.RedGreenBlueAlpha, png);
            png.Position = 0;
            Texture2D texture = Texture2D.FromStream(device, png);
            // The stream is still readable after FromStream, so it was not disposed.
            Assert.True(png.CanRead);
            Assert.Equal(5, texture.Width);
            Assert.Equal(3, texture.Height);
            var back = new byte[rgba.Length];
            texture.GetData(back);
            Assert.Equal(rgba, back);

            var saved = new MemoryStream();
            // PNG is lossless, so saving and reloading must give the same 60 bytes exactly.
            texture.SaveAsPng(saved);
            saved.Position = 0;
            Texture2D.FromStream(device, saved).GetData(back);
            Assert.Equal(rgba, back);

            // Two flat 8x8 halves at full quality come back within the JPEG's loss.
            var halves = new byte[][] { new byte[] { 200, 100, 50 }, new byte[] { 40, 160, 220 } };
            // i / 3 is the pixel index and % 16 its x. So x 0 to 7 take the first colour and x 8
            // to 15 the second.
            byte[] rgb = Enumerable.Range(0, 16 * 8 * 3).Select(i => halves[i / 3 % 16 / 8][i % 3]).ToArray();
            var jpeg = new MemoryStream();
            new ImageWriter().WriteJpg(rgb, 16, 8, ColorComponents.RedGreenBlue, jpeg, 100);
            jpeg.Position = 0;
            Texture2D photo = Texture2D.FromStream(device, jpeg);
            Assert.Equal(16, photo.Width);
            Assert.Equal(8, photo.Height);
            var colors = new Color[16 * 8];
            photo.GetData(colors);
            for (int i = 0; i < colors.Length; i++)
            {
                // Same half selection as above, with i already a pixel index. Each channel may
                // differ by 4 either way, and alpha must be fully opaque.
                byte[] expected = halves[i % 16 / 8];
                Assert.InRange(colors[i].R, expected[0] - 4, expected[0] + 4);
                Assert.InRange(colors[i].G, expected[1] - 4, expected[1] + 4);
                Assert.InRange(colors[i].B, expected[2] - 4, expected[2] + 4);
                Assert.Equal(255, colors[i].A);
            }

            var written = new MemoryStream();
            photo.SaveAsJpeg(written);
            // Only the first three bytes and a reload are checked, since the JPEG pixels are
            // lossy.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, written.ToArray().Take(3));
            written.Position = 0;
            Assert.Equal(16, Texture2D.FromStream(device, written).Width);

            // A ten-byte stream that FromStream does not accept ends in NotSupportedException.
            Assert.Throws<NotSupportedException>(() => Texture2D.FromStream(device, new MemoryStream(new byte[] { 0x47, 0x49, 0x46, 0x38, 0x39, 0x61, 1, 0, 1, 0 })));
        }

        [Fact]
        public void TextureCubeFacesKeepTheirOwnData()
        {
            var graphics = CreateGraphics(new Game());
            var cube = new TextureCube(graphics.GraphicsDevice, 4, false, SurfaceFormat.Color);
            for (int face = 0; face < 6; face++)
                cube.SetData((CubeMapFace)face, Pixels(16, face * 16));

            var region = new Rectangle(2, 1, 2, 3);
            int[] regionData = { -1, -2, -3, -4, -5, -6 };
            var back = new int[16];
            var part = new int[6];
            // Each face is checked after the earlier faces' region writes. A region write reaching
            // a later face would fail the first assert.
            for (int face = 0; face < 6; face++)
            {
                int[] expected = Pixels(16, face * 16);
                cube.GetData((CubeMapFace)face, back);
                Assert.Equal(expected, back);

                cube.SetData((CubeMapFace)face, 0, region, regionData, 0, 6);
                cube.GetData((CubeMapFace)face, 0, region, part, 0, 6);
                Assert.Equal(regionData, part);
                cube.GetData((CubeMapFace)face, back);
                // Region (2, 1, 2, 3) on a 4-wide face is columns 2 and 3 of rows 1 to 3, which
                // are indices 6, 7, 10, 11, 14 and 15.
                expected[6] = -1; expected[7] = -2; expected[10] = -3; expected[11] = -4; expected[14] = -5; expected[15] = -6;
                Assert.Equal(expected, back);
            }

            // A start index leaves the elements before it as they were.
            var shifted = new int[8];
            cube.GetData(CubeMapFace.NegativeZ, 0, region, shifted, 2, 6);
            Assert.Equal(new[] { 0, 0 }.Concat(regionData), shifted);

            // After a reset a face holds each level written to it, and a face never written keeps
            // its full size.
            var mipmapped = new TextureCube(graphics.GraphicsDevice, 4, true, SurfaceFormat.Color);
            mipmapped.SetData(CubeMapFace.PositiveX, Pixels(16, 0));
            mipmapped.SetData(CubeMapFace.PositiveX, 1, null, Pixels(4, 100), 0, 4);
            graphics.ApplyChanges();
            var level0 = new int[18];
            // Level 0 of PositiveX is read with start index 2, and level 1 as a whole, after
            // ApplyChanges.
            mipmapped.GetData(CubeMapFace.PositiveX, level0, 2, 16);
            Assert.Equal(new[] { 0, 0 }.Concat(Pixels(16, 0)), level0);
            var level1 = new int[4];
            mipmapped.GetData(CubeMapFace.PositiveX, 1, null, level1, 0, 4);
            Assert.Equal(Pixels(4, 100), level1);
            int width;
            GL.BindTexture(TextureTarget.TextureCubeMap, mipmapped.GLTextureHandle);
            // NegativeZ was never written, yet GL still reports a width of 4 for its level 0.
            GL.GetTexLevelParameter(TextureTarget.TextureCubeMapNegativeZ, 0, GetTextureParameter.TextureWidth, out width);
            Assert.Equal(4, width);
        }

        [Fact]
        public void LoadsColorAndDxt1TextureAssets()
        {
            var game = new Game();
            CreateGraphics(game);
            byte[] level0 = Enumerable.Range(0, 4 * 2 * 4).Select(i => (byte)(i * 7)).ToArray();
            byte[] level1 = { 1, 2, 3, 4, 5, 6, 7, 8 };
            // Layout as written here: format, width, height and level count, then each level's
            // byte length and bytes. Level 0 is 4x2 at 4 bytes per pixel, 32 bytes, and level 1 is
            // 2x1, 8 bytes.
            game.Content.RootDirectory = ContentTests.WriteAsset("colortexture", typeof(Texture2D), w =>
            {
                w.Write((int)SurfaceFormat.Color); w.Write(4); w.Write(2); w.Write(2);
                w.Write(level0.Length); w.Write(level0);
                w.Write(level1.Length); w.Write(level1);
            });
            ContentTests.WriteAsset("dxt1texture", typeof(Texture2D), w =>
            {
                // One 8x8 DXT1 level is 2x2 blocks of 8 bytes, 32 bytes of zeros.
                w.Write((int)SurfaceFormat.Dxt1); w.Write(8); w.Write(8); w.Write(1);
                w.Write(32); w.Write(new byte[32]);
            });

            var color = game.Content.Load<Texture2D>("colortexture");
            Assert.Equal(SurfaceFormat.Color, color.SurfaceFormat);
            Assert.Equal(4, color.Width);
            Assert.Equal(2, color.Height);
            var back0 = new byte[level0.Length];
            var back1 = new byte[level1.Length];
            color.GetData(0, null, back0, 0, back0.Length);
            color.GetData(1, null, back1, 0, back1.Length);
            Assert.Equal(level0, back0);
            Assert.Equal(level1, back1);

            // This test needs a device that reports S3TC, and the loaded texture keeps the Dxt1
            // format.
            Assert.True(GraphicsCapabilities.SupportsS3tc);
            var dxt = game.Content.Load<Texture2D>("dxt1texture");
            Assert.Equal(SurfaceFormat.Dxt1, dxt.SurfaceFormat);
            Assert.Equal(8, dxt.Width);
            // Checks that loading the assets left no GL error set.
            Assert.Equal(OpenTK.Graphics.OpenGL.ErrorCode.NoError, OpenTK.Graphics.OpenGL.GL.GetError());
        }

        [Fact]
        public void DxtAssetLevelsAreDecodedAtTheirOwnSizeWithoutS3tc()
        {
            var game = new Game();
            CreateGraphics(game);
            // Red, green, blue and white solid blocks: code 0 everywhere gives colour 0.
            ushort[] colors = { 0xF800, 0x07E0, 0x001F, 0xFFFF };
            // Dxt1a is read as Dxt1 is.
            SurfaceFormat[] formats = { SurfaceFormat.Dxt1, SurfaceFormat.Dxt1a };
            foreach (SurfaceFormat format in formats)
            {
                game.Content.RootDirectory = ContentTests.WriteAsset(format + "levels", typeof(Texture2D), w =>
                {
                    w.Write((int)format); w.Write(8); w.Write(8); w.Write(4);
                    for (int level = 0; level < 4; level++)
                    {
                        // Levels are 8, 4, 2 and 1 pixels wide. Since a block covers up to 4x4,
                        // level 0 needs 2x2 blocks and every later level needs one.
                        int blocks = level == 0 ? 4 : 1;
                        w.Write(blocks * 8);
                        for (int i = 0; i < blocks; i++)
                        {
                            // Colour 0, a zero colour 1 and all index bits zero, so every pixel of
                            // the block takes colour 0.
                            w.Write(colors[level]); w.Write((ushort)0); w.Write(0u);
                        }
                    }
                });
            }

            // The device's extension list, as GraphicsCapabilities keeps it, without S3TC or DXT1.
            var extensions = typeof(GraphicsCapabilities).GetField("_extensions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            extensions.SetValue(null, string.Empty);
            try
            {
                foreach (SurfaceFormat format in formats)
                {
                    var texture = game.Content.Load<Texture2D>(format + "levels");
                    // Without S3TC the loader decodes the blocks and stores the texture as Color.
                    Assert.Equal(SurfaceFormat.Color, texture.SurfaceFormat);
                    var level1 = new Color[16];
                    var level3 = new Color[1];
                    // Level 1 is 4x4, 16 colours, and level 3 is 1x1, one colour. The 1x1 level is
                    // still cut from a full block.
                    texture.GetData(1, null, level1, 0, 16);
                    texture.GetData(3, null, level3, 0, 1);
                    Assert.All(level1, c => Assert.Equal(new Color(0, 1, 0, 1), c));
                    Assert.Equal(new Color(1, 1, 1, 1), level3[0]);
                }
            }
            finally
            {
                // Null goes back into the field so the emptied list does not outlast this test.
                extensions.SetValue(null, null);
            }
        }

        [Fact]
        public void DecodeDxt1GivesFourColorAndThreeColorBlocksCutToSize()
        {
            var blocks = new MemoryStream();
            var w = new BinaryWriter(blocks);
            // Yellow over blue: four colours; rows 0 and 1 use codes 0, 1, 2, 3.
            w.Write((ushort)0xFFE0); w.Write((ushort)0x001F); w.Write(0x0000E4E4u);
            // Blue under green: three colours; column 0 reads codes 2, 3, 0 down the rows.
            w.Write((ushort)0x001F); w.Write((ushort)0x07E0); w.Write(0x00000302u);

            // 5x3 needs two blocks across and one down. The output is cut to 5x3 RGBA, 60 bytes.
            byte[] image = DxtDecoder.DecodeDxt1(blocks.ToArray(), 5, 3);

            Assert.Equal(5 * 3 * 4, image.Length);
            Func<int, int, byte[]> pixel = (x, y) => image.Skip((y * 5 + x) * 4).Take(4).ToArray();
            // Yellow over blue has c0 > c1, so codes 0 and 1 are the endpoints. Codes 2 and 3 lie
            // a third and two thirds toward blue: 255 * 2 / 3 = 170 and 255 / 3 = 85.
            Assert.Equal(new byte[] { 255, 255, 0, 255 }, pixel(0, 1));
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, pixel(1, 1));
            Assert.Equal(new byte[] { 170, 170, 85, 255 }, pixel(2, 0));
            Assert.Equal(new byte[] { 85, 85, 170, 255 }, pixel(3, 0));
            // Only x = 4 of the second block is kept. Blue under green has c0 <= c1, so code 2 is
            // the average, 255 / 2 = 127 in G and B, and code 3 is transparent black.
            Assert.Equal(new byte[] { 0, 127, 127, 255 }, pixel(4, 0));
            Assert.Equal(new byte[] { 0, 0, 0, 0 }, pixel(4, 1));
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, pixel(4, 2));
        }

        [Fact]
        public void DecodeDxt3AndDxt5GiveTheirAlphas()
        {
            // Dxt3: pixel n has alpha nibble n, low nibble first. Colours stay four-colour when
            // c0 <= c1: pixel 1 has code 1 (0x8410), pixel 2 code 3, two thirds of the way to it.
            var dxt3 = new MemoryStream();
            var w = new BinaryWriter(dxt3);
            for (int i = 0; i < 8; i++)
                w.Write((byte)(2 * i | (2 * i + 1) << 4));
            // The index word gives pixels 0 to 3 the codes 0, 1, 3, 0. Two thirds of 132, 130, 132
            // truncates to 88, 86, 88.
            w.Write((ushort)0x0000); w.Write((ushort)0x8410); w.Write(0x00000034u);

            byte[] image = DxtDecoder.DecodeDxt3(dxt3.ToArray(), 4, 4);

            for (int n = 0; n < 16; n++)
                Assert.Equal(n * 17, image[n * 4 + 3]);
            Assert.Equal(new byte[] { 132, 130, 132 }, image.Skip(4).Take(3));
            Assert.Equal(new byte[] { 88, 86, 88 }, image.Skip(8).Take(3));

            // Dxt5: pixels 0-7 use alpha codes 0-7 and pixel 15 code 7, for both orders of the
            // endpoints.
            Func<byte, byte, byte[]> dxt5 = (a0, a1) =>
            {
                // Bits 3n to 3n + 2 hold pixel n's code, and 7 << 45 sets pixel 15's code to 7.
                ulong bits = 7UL << 45;
                for (int n = 0; n < 8; n++)
                    bits |= (ulong)n << (3 * n);
                var block = new MemoryStream();
                var bw = new BinaryWriter(block);
                bw.Write(a0); bw.Write(a1);
                for (int i = 0; i < 6; i++)
                    bw.Write((byte)(bits >> (8 * i)));
                bw.Write((ushort)0x8410); bw.Write((ushort)0); bw.Write(0u);
                byte[] decoded = DxtDecoder.DecodeDxt5(block.ToArray(), 4, 4);
                return new[] { 0, 1, 2, 3, 4, 5, 6, 7, 15 }.Select(n => decoded[n * 4 + 3]).ToArray();
            };
            // a0 > a1 gives eight alphas. Code k from 2 to 7 is ((8 - k) * a0 + (k - 1) * a1) / 7,
            // truncated; for example 6 * 255 / 7 = 218.
            Assert.Equal(new byte[] { 255, 0, 218, 182, 145, 109, 72, 36, 36 }, dxt5(255, 0));
            // a0 <= a1 gives codes 2 to 5 as ((6 - k) * a0 + (k - 1) * a1) / 5, here steps of 51,
            // and codes 6 and 7 as 0 and 255.
            Assert.Equal(new byte[] { 0, 255, 51, 102, 153, 204, 0, 255, 255 }, dxt5(0, 255));
        }
    }
}
