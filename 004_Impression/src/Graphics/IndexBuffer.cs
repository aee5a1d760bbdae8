using System;
using System.Runtime.InteropServices;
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

            FrameworkDispatcher.Invoke(delegate
            {
                int currentBuffer;
                GL.GetInteger(GetPName.ElementArrayBufferBinding, out currentBuffer);
                GL.GenBuffers(1, out GLBufferHandle);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, GLBufferHandle);
                GL.BufferData(BufferTarget.ElementArrayBuffer, (IntPtr)(indexCount * (indexElementSize == IndexElementSize.SixteenBits ? 2 : 4)), IntPtr.Zero,
                    dynamic ? BufferUsageHint.DynamicDraw : BufferUsageHint.StaticDraw);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, currentBuffer);
            });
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
            FrameworkDispatcher.Invoke(delegate
            {
                int currentBuffer;
                GL.GetInteger(GetPName.ElementArrayBufferBinding, out currentBuffer);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, GLBufferHandle);
                GL.BufferSubData(BufferTarget.ElementArrayBuffer, IntPtr.Zero, (IntPtr)(data.Length * Marshal.SizeOf(typeof(T))), data);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, currentBuffer);
            });
        }
    }
}
