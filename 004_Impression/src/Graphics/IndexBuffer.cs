using System;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
    /// <summary>
    /// Indices in a GL element array buffer of IndexCount times 2 or 4 bytes.
    /// </summary>
    public class IndexBuffer
    {
        internal int GLBufferHandle;

        public IndexBuffer(GraphicsDevice graphicsDevice, IndexElementSize indexElementSize, int indexCount, BufferUsage bufferUsage)
            : this(graphicsDevice, indexElementSize, indexCount, bufferUsage, false) { }

        /// <summary>
        /// A dynamic buffer tells GL that its data will be set often.
        /// </summary>
        protected IndexBuffer(GraphicsDevice graphicsDevice, IndexElementSize indexElementSize, int indexCount, BufferUsage bufferUsage, bool dynamic)
        {
            GraphicsDevice = graphicsDevice;
            IndexElementSize = indexElementSize;
            IndexCount = indexCount;
            BufferUsage = bufferUsage;

            GLBufferHandle = GraphicsExtensions.CreateGLBuffer(BufferTarget.ElementArrayBuffer, GetPName.ElementArrayBufferBinding, indexCount * (indexElementSize == IndexElementSize.SixteenBits ? 2 : 4), dynamic);
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public IndexElementSize IndexElementSize { get; private set; }

        public int IndexCount { get; private set; }

        public BufferUsage BufferUsage { get; private set; }

        /// <summary>
        /// Uploads the data from the start of the buffer.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            GraphicsExtensions.SetGLBufferData(BufferTarget.ElementArrayBuffer, GetPName.ElementArrayBufferBinding, GLBufferHandle, data);
        }
    }
}
