/*
 * Maps surface formats, index types, vertex types and cube faces to GL values, checks array
 * ranges, makes and fills GL buffers, and hashes vertices. The buffer helpers run on the framework
 * dispatcher and bind the buffer that was bound on the target again before they return. The two
 * texture-binding queries call GL directly, so they must run where the context is current. The
 * format and size lookups make no GL calls.
 */
using System;
using System.Runtime.InteropServices;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
    /// <summary>
    /// GL helpers for the graphics resources.
    /// </summary>
    internal static class GraphicsExtensions
    {
        /// <summary>
        /// Returns the texture bound to the 2D target of the active unit, 0 if none, so a caller
        /// can save it before binding its own texture and restore it afterwards.
        /// </summary>
        public static int GetGLBoundTexture2D()
        {
            int texture;
            GL.GetInteger(GetPName.TextureBinding2D, out texture);
            return texture;
        }

        /// <summary>
        /// The same query for the cube-map target.
        /// </summary>
        public static int GetGLBoundTextureCube()
        {
            int texture;
            GL.GetInteger(GetPName.TextureBindingCubeMap, out texture);
            return texture;
        }

        /// <summary>
        /// GL's internal format, pixel format and type of a surface format. Compressed formats give
        /// CompressedTextureFormats as their pixel format.
        /// </summary>
        public static void GetGLSurfaceFormat(SurfaceFormat format, out PixelInternalFormat glInternalFormat, out PixelFormat glFormat, out PixelType glType)
        {
            // The compressed cases below set only the internal format and keep these values; Color
            // replaces the pixel format, and every format keeps UnsignedByte.
            glFormat = (PixelFormat)All.CompressedTextureFormats;
            glType = PixelType.UnsignedByte;
            switch (format)
            {
                case SurfaceFormat.Color:
                    glInternalFormat = PixelInternalFormat.Rgba;
                    glFormat = PixelFormat.Rgba;
                    break;
                case SurfaceFormat.Dxt1:
                    glInternalFormat = PixelInternalFormat.CompressedRgbS3tcDxt1Ext;
                    break;
                case SurfaceFormat.Dxt1a:
                    glInternalFormat = PixelInternalFormat.CompressedRgbaS3tcDxt1Ext;
                    break;
                case SurfaceFormat.Dxt3:
                    glInternalFormat = PixelInternalFormat.CompressedRgbaS3tcDxt3Ext;
                    break;
                case SurfaceFormat.Dxt5:
                    glInternalFormat = PixelInternalFormat.CompressedRgbaS3tcDxt5Ext;
                    break;
                case SurfaceFormat.Etc1:
                    // GL_ETC1_RGB8_OES
                    glInternalFormat = (PixelInternalFormat)0x8D64;
                    break;
                case SurfaceFormat.Pvrtc4Bpp:
                    // GL_COMPRESSED_RGB_PVRTC_4BPPV1_IMG
                    glInternalFormat = (PixelInternalFormat)0x8C00;
                    break;
                case SurfaceFormat.Pvrtc2Bpp:
                    // GL_COMPRESSED_RGB_PVRTC_2BPPV1_IMG
                    glInternalFormat = (PixelInternalFormat)0x8C01;
                    break;
                case SurfaceFormat.PvrtcAlpha4Bpp:
                    // GL_COMPRESSED_RGBA_PVRTC_4BPPV1_IMG
                    glInternalFormat = (PixelInternalFormat)0x8C02;
                    break;
                case SurfaceFormat.PvrtcAlpha2Bpp:
                    // GL_COMPRESSED_RGBA_PVRTC_2BPPV1_IMG
                    glInternalFormat = (PixelInternalFormat)0x8C03;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Bytes a pixel of Color, or bytes a 4x4 block of the block formats.
        /// </summary>
        public static int GetTypeSize(SurfaceFormat format)
        {
            // A 256x256 Dxt5 image is 64x64 blocks of 16 bytes, which is 65536 bytes; as Color it
            // is 65536 pixels of 4 bytes, which is 262144.
            switch (format)
            {
                case SurfaceFormat.Color:
                    return 4;
                case SurfaceFormat.Dxt1:
                case SurfaceFormat.Dxt1a:
                case SurfaceFormat.Etc1:
                    return 8;
                case SurfaceFormat.Dxt3:
                case SurfaceFormat.Dxt5:
                    return 16;
                // The PVRTC formats have a GL format above but no size here, so they throw as
                // well.
                default:
                    throw new NotSupportedException();
            }
        }

        public static TextureTarget GetGLCubeFace(CubeMapFace face)
        {
            // Any value outside the six faces, such as an integer cast to CubeMapFace, throws.
            switch (face)
            {
                case CubeMapFace.PositiveX:
                    return TextureTarget.TextureCubeMapPositiveX;
                case CubeMapFace.NegativeX:
                    return TextureTarget.TextureCubeMapNegativeX;
                case CubeMapFace.PositiveY:
                    return TextureTarget.TextureCubeMapPositiveY;
                case CubeMapFace.NegativeY:
                    return TextureTarget.TextureCubeMapNegativeY;
                case CubeMapFace.PositiveZ:
                    return TextureTarget.TextureCubeMapPositiveZ;
                case CubeMapFace.NegativeZ:
                    return TextureTarget.TextureCubeMapNegativeZ;
                default:
                    throw new ArgumentOutOfRangeException("face");
            }
        }

        public static void CheckArrayBounds(Array data, int startIndex, int elementCount)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            // Comparing against data.Length - startIndex keeps startIndex + elementCount from
            // overflowing. For a 10-element array, start 8 allows at most 2 elements, start 10
            // allows only 0, and start 11 always fails.
            if (startIndex < 0 || elementCount < 0 || elementCount > data.Length - startIndex)
                throw new ArgumentOutOfRangeException("elementCount");
        }

        /// <summary>
        /// Makes a GL buffer of the given size on the target, static or dynamic, and leaves the
        /// previously bound buffer bound.
        /// </summary>
        public static int CreateGLBuffer(BufferTarget target, GetPName binding, int size, bool dynamic)
        {
            // The delegate writes the new name into this local, and it is returned after Invoke.
            int buffer = 0;
            FrameworkDispatcher.Invoke(delegate
            {
                int currentBuffer;
                // Saves the current binding so that making the buffer leaves it in place; binding
                // must be the query that matches target, such as ArrayBufferBinding for
                // ArrayBuffer.
                GL.GetInteger(binding, out currentBuffer);
                GL.GenBuffers(1, out buffer);
                GL.BindBuffer(target, buffer);
                // Reserves size bytes without filling them; the usage hint only tells the driver
                // how often the contents are expected to change.
                GL.BufferData(target, (IntPtr)size, IntPtr.Zero, dynamic ? BufferUsageHint.DynamicDraw : BufferUsageHint.StaticDraw);
                GL.BindBuffer(target, currentBuffer);
            });
            return buffer;
        }

        /// <summary>
        /// Uploads the data from the start of the buffer, and leaves the previously bound buffer
        /// bound.
        /// </summary>
        public static void SetGLBufferData<T>(BufferTarget target, GetPName binding, int buffer, T[] data) where T : struct
        {
            FrameworkDispatcher.Invoke(delegate
            {
                int currentBuffer;
                GL.GetInteger(binding, out currentBuffer);
                GL.BindBuffer(target, buffer);
                // Writes data.Length * Marshal.SizeOf(T) bytes at offset 0, so 100 vertices of a
                // 32-byte struct write 3200 bytes; the buffer must already be at least that large.
                GL.BufferSubData(target, IntPtr.Zero, (IntPtr)(data.Length * Marshal.SizeOf(typeof(T))), data);
                GL.BindBuffer(target, currentBuffer);
            });
        }

        /// <summary>
        /// The element size of an index type: SixteenBits for short and ushort, ThirtyTwoBits for
        /// int and uint.
        /// </summary>
        public static IndexElementSize ConvertToIndexElementSize(Type indexType)
        {
            // Signed and unsigned types of the same width share a size; byte, long and any other
            // type throw.
            if (indexType == typeof(short) || indexType == typeof(ushort))
                return IndexElementSize.SixteenBits;
            if (indexType == typeof(int) || indexType == typeof(uint))
                return IndexElementSize.ThirtyTwoBits;
            throw new ArgumentException("Index type must be short, ushort, int or uint.", "indexType");
        }

        /// <summary>
        /// The declaration of a vertex struct that implements IVertexType.
        /// </summary>
        public static VertexDeclaration CreateVertexDeclarationFromType(Type vertexType)
        {
            // Requiring a struct lets Activator build a default instance without a constructor,
            // and the declaration is read from that default value.
            if (!vertexType.IsValueType || !typeof(IVertexType).IsAssignableFrom(vertexType))
                throw new ArgumentException("Vertex type must be a struct that implements IVertexType.", "vertexType");
            return ((IVertexType)Activator.CreateInstance(vertexType)).VertexDeclaration;
        }

        /// <summary>
        /// Combines the hashes of every component of the vertex's fields, so equal vertices hash
        /// alike. The vectors' own hashes are not used: Mono hashes a struct by its first field.
        /// </summary>
        public static int GetHash(this VertexPositionNormalTextureTexture vertex)
        {
            // The hash depends on this order, so reordering the fields changes every vertex's
            // hash.
            float[] values =
            {
                vertex.Position.X, vertex.Position.Y, vertex.Position.Z,
                vertex.Normal.X, vertex.Normal.Y, vertex.Normal.Z,
                vertex.TextureCoordinate0.X, vertex.TextureCoordinate0.Y,
                vertex.TextureCoordinate1.X, vertex.TextureCoordinate1.Y,
            };
            int hash = 17;
            // unchecked lets the multiply-add wrap around instead of throwing in a checked build.
            foreach (float value in values)
                hash = unchecked(hash * 31 + value.GetHashCode());
            return hash;
        }
    }
}
