/*
 * Vertex buffer constructors that forward to the base class with its final flag set to true.
 */
using System;

namespace Impression.Graphics
{
	public class DynamicVertexBuffer : VertexBuffer
	{
		/// <summary>
		/// Builds a vertex declaration from vertexType, then defers to the other constructor.
		/// </summary>
		public DynamicVertexBuffer(GraphicsDevice graphicsDevice, Type vertexType, int vertexCount, BufferUsage bufferUsage)
			: this(graphicsDevice, GraphicsExtensions.CreateVertexDeclarationFromType(vertexType), vertexCount, bufferUsage) { }

		public DynamicVertexBuffer(GraphicsDevice graphicsDevice, VertexDeclaration vertexDeclaration, int vertexCount, BufferUsage bufferUsage)
			: base(graphicsDevice, vertexDeclaration, vertexCount, bufferUsage, true) { }
	}
}
