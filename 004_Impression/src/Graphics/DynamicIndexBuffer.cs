/*
 * Index buffer constructors that forward to the base class with its final flag set to true.
 */
using System;

namespace Impression.Graphics
{
	public class DynamicIndexBuffer : IndexBuffer
	{
		/// <summary>
		/// Converts indexType to an element size, then defers to the other constructor.
		/// </summary>
		public DynamicIndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int indexCount, BufferUsage bufferUsage)
			: this(graphicsDevice, GraphicsExtensions.ConvertToIndexElementSize(indexType), indexCount, bufferUsage) { }

		public DynamicIndexBuffer(GraphicsDevice graphicsDevice, IndexElementSize indexElementSize, int indexCount, BufferUsage bufferUsage)
			: base(graphicsDevice, indexElementSize, indexCount, bufferUsage, true) { }
	}
}
