using System;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
    /// <summary>
    /// Vertices in a GL array buffer of VertexCount times the declaration's stride bytes.
    /// </summary>
    public class VertexBuffer
    {
        internal int GLBufferHandle;

        public VertexBuffer(GraphicsDevice graphicsDevice, VertexDeclaration vertexDeclaration, int vertexCount, BufferUsage bufferUsage)
            : this(graphicsDevice, vertexDeclaration, vertexCount, bufferUsage, false) { }

        /// <summary>
        /// A dynamic buffer tells GL that its data will be set often.
        /// </summary>
        protected VertexBuffer(GraphicsDevice graphicsDevice, VertexDeclaration vertexDeclaration, int vertexCount, BufferUsage bufferUsage, bool dynamic)
        {
            GraphicsDevice = graphicsDevice;
            VertexDeclaration = vertexDeclaration;
            VertexCount = vertexCount;
            BufferUsage = bufferUsage;

            GLBufferHandle = GraphicsExtensions.CreateGLBuffer(BufferTarget.ArrayBuffer, GetPName.ArrayBufferBinding, vertexCount * vertexDeclaration.VertexStride, dynamic);
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public VertexDeclaration VertexDeclaration { get; private set; }

        public int VertexCount { get; private set; }

        public BufferUsage BufferUsage { get; private set; }

        /// <summary>
        /// Uploads the data from the start of the buffer.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            GraphicsExtensions.SetGLBufferData(BufferTarget.ArrayBuffer, GetPName.ArrayBufferBinding, GLBufferHandle, data);
        }
    }
}
