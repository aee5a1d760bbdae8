/*
 * Tests vertex and index buffers. It covers loading them from content assets, building dynamic
 * buffers from CLR element types, and equality of a vertex struct. NewDevice sets up a game and
 * device, the Write helpers produce the binary layouts the buffer readers expect, and ReadBuffer
 * reads the bytes back through GL so they can be compared with what was written. ReadBuffer leaves
 * the buffer bound on its target.
 */
using System;
using System.IO;
using Impression.Graphics;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace Impression.Tests
{
    public class BufferTests
    {
        /// <summary>
        /// A game with a device, as a game makes it, loading content from root.
        /// </summary>
        internal static GraphicsDevice NewDevice(out Game game, string root = null)
        {
            // The manager is created and its device made before the content root is set; the root
            // changes only when one is given.
            game = new Game();
            var graphics = new GraphicsDeviceManager(game);
            graphics.CreateDevice();
            if (root != null)
                game.Content.RootDirectory = root;
            return graphics.GraphicsDevice;
        }

        /// <summary>
        /// The bytes GL holds in a buffer, with its size and usage hint.
        /// </summary>
        static byte[] ReadBuffer(BufferTarget target, int handle, out int usage)
        {
            int size;
            // Binds the handle so the queries below apply to it; the binding stays in place
            // afterwards.
            GL.BindBuffer(target, handle);
            GL.GetBufferParameter(target, BufferParameterName.BufferSize, out size);
            GL.GetBufferParameter(target, BufferParameterName.BufferUsage, out usage);
            var data = new byte[size];
            GL.GetBufferSubData(target, IntPtr.Zero, (IntPtr)size, data);
            return data;
        }

        /// <summary>
        /// A vertex buffer of three 20-byte vertices: position and texture coordinate.
        /// </summary>
        internal static void WriteVertexBuffer(BinaryWriter w, byte[] vertices)
        {
            // Layout: the declaration type name, stride 20, element count 2, then each element's
            // offset, format, usage and usage index, then the vertex count as a uint and the raw
            // bytes.
            w.Write(typeof(VertexDeclaration).FullName);
            w.Write(20);
            w.Write(2);
            // A Vector3 position at offset 0 takes 12 bytes, so the texture coordinate starts at
            // 12. Its 8 bytes bring the stride to 20, and 3 vertices × 20 bytes = 60 bytes.
            w.Write(0); w.Write((int)VertexElementFormat.Vector3); w.Write((int)VertexElementUsage.Position); w.Write(0);
            w.Write(12); w.Write((int)VertexElementFormat.Vector2); w.Write((int)VertexElementUsage.TextureCoordinate); w.Write(1);
            w.Write((uint)3);
            w.Write(vertices);
        }

        internal static void WriteIndexBuffer(BinaryWriter w, bool isShort, byte[] indices)
        {
            // Layout: a flag for 16-bit indices, the byte count, then the bytes. The 12 bytes used
            // here make 6 short indices or 3 int indices.
            w.Write(isShort);
            w.Write(indices.Length);
            w.Write(indices);
        }

        static byte[] Bytes(int count)
        {
            var bytes = new byte[count];
            for (int i = 0; i < count; i++)
                bytes[i] = (byte)(i * 7 + 1);
            return bytes;
        }

        [Fact]
        public void LoadsBuffersAndUploadsTheirBytes()
        {
            byte[] vertices = Bytes(60), indices = Bytes(12);
            // All three assets go into the same Content directory, so the root returned by the
            // last call serves all of them.
            ContentTests.WriteAsset("vertices", typeof(VertexBuffer), w => WriteVertexBuffer(w, vertices));
            ContentTests.WriteAsset("indices16", typeof(IndexBuffer), w => WriteIndexBuffer(w, true, indices));
            string root = ContentTests.WriteAsset("indices32", typeof(IndexBuffer), w => WriteIndexBuffer(w, false, indices));
            Game game;
            NewDevice(out game, root);

            var vertexBuffer = game.Content.Load<VertexBuffer>("vertices");
            var indices16 = game.Content.Load<IndexBuffer>("indices16");
            var indices32 = game.Content.Load<IndexBuffer>("indices32");

            VertexElement[] elements = vertexBuffer.VertexDeclaration.GetVertexElements();
            Assert.Equal(20, vertexBuffer.VertexDeclaration.VertexStride);
            Assert.Equal(2, elements.Length);
            Assert.Equal(12, elements[1].Offset);
            Assert.Equal(VertexElementFormat.Vector2, elements[1].VertexElementFormat);
            Assert.Equal(VertexElementUsage.TextureCoordinate, elements[1].VertexElementUsage);
            Assert.Equal(1, elements[1].UsageIndex);
            Assert.Equal(3, vertexBuffer.VertexCount);
            Assert.Equal(IndexElementSize.SixteenBits, indices16.IndexElementSize);
            Assert.Equal(6, indices16.IndexCount);
            Assert.Equal(IndexElementSize.ThirtyTwoBits, indices32.IndexElementSize);
            Assert.Equal(3, indices32.IndexCount);

            int usage;
            Assert.Equal(vertices, ReadBuffer(BufferTarget.ArrayBuffer, vertexBuffer.GLBufferHandle, out usage));
            // Loaded vertex buffers get the StaticDraw hint; the index buffers are checked only
            // for their bytes.
            Assert.Equal((int)BufferUsageHint.StaticDraw, usage);
            Assert.Equal(indices, ReadBuffer(BufferTarget.ElementArrayBuffer, indices16.GLBufferHandle, out usage));
            Assert.Equal(indices, ReadBuffer(BufferTarget.ElementArrayBuffer, indices32.GLBufferHandle, out usage));
        }

        [Fact]
        public void DynamicBuffersTakeTheirLayoutFromTypes()
        {
            Game game;
            GraphicsDevice device = NewDevice(out game);
            // Position, normal and two texture coordinates are 3 + 3 + 2 + 2 floats, which is 40
            // bytes and 4 elements per vertex, as asserted below.
            var vertex = new VertexPositionNormalTextureTexture(
                new Vector3(1, 2, 3), new Vector3(4, 5, 6), new Vector2(7, 8), new Vector2(9, 10));

            var vertexBuffer = new DynamicVertexBuffer(device, typeof(VertexPositionNormalTextureTexture), 2, BufferUsage.WriteOnly);
            vertexBuffer.SetData(new[] { vertex, vertex });
            var indexBuffer = new DynamicIndexBuffer(device, typeof(short), 3, BufferUsage.None);
            indexBuffer.SetData(new short[] { 1, 2, 3 });

            Assert.Equal(40, vertexBuffer.VertexDeclaration.VertexStride);
            Assert.Equal(4, vertexBuffer.VertexDeclaration.GetVertexElements().Length);
            int usage;
            byte[] vertices = ReadBuffer(BufferTarget.ArrayBuffer, vertexBuffer.GLBufferHandle, out usage);
            Assert.Equal(80, vertices.Length);
            // Offset 76 = 40 + 36 is the last float of the second vertex: the Y of its second
            // texture coordinate, which is 10.
            Assert.Equal(10f, BitConverter.ToSingle(vertices, 76));
            // Dynamic buffers get DynamicDraw whether the given usage is WriteOnly or None.
            Assert.Equal((int)BufferUsageHint.DynamicDraw, usage);
            // Each short takes two bytes, low byte first.
            Assert.Equal(new byte[] { 1, 0, 2, 0, 3, 0 }, ReadBuffer(BufferTarget.ElementArrayBuffer, indexBuffer.GLBufferHandle, out usage));
            Assert.Equal((int)BufferUsageHint.DynamicDraw, usage);

            // A uint index type gives 32-bit indices; a byte index type or a Vector3 vertex type
            // is rejected with ArgumentException.
            Assert.Equal(IndexElementSize.ThirtyTwoBits, new DynamicIndexBuffer(device, typeof(uint), 1, BufferUsage.None).IndexElementSize);
            Assert.Throws<ArgumentException>(() => new DynamicIndexBuffer(device, typeof(byte), 1, BufferUsage.None));
            Assert.Throws<ArgumentException>(() => new DynamicVertexBuffer(device, typeof(Vector3), 1, BufferUsage.None));
        }

        [Fact]
        public void EqualVerticesHashAlike()
        {
            var a = new VertexPositionNormalTextureTexture(
                new Vector3(1, 2, 3), new Vector3(0, 1, 0), new Vector2(0.5f, 0.25f), new Vector2(0, 1));
            var b = new VertexPositionNormalTextureTexture(
                new Vector3(1, 2, 3), new Vector3(0, 1, 0), new Vector2(0.5f, 0.25f), new Vector2(0, 1));
            // The vertex is a struct, so changing the copy leaves b as it was.
            var other = b;
            other.TextureCoordinate1.Y = 2;

            Assert.True(a == b && a.Equals(b) && !(a != b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.True(a != other && !a.Equals(other) && !(a == other));
            // The test expects these two particular values to give different hashes.
            Assert.NotEqual(a.GetHashCode(), other.GetHashCode());
        }
    }
}
