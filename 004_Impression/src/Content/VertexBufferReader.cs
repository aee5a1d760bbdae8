/*
 * Reads a vertex buffer from compiled content: its vertex declaration as a nested object, then a
 * vertex count, then the raw vertex bytes, which are copied into a new VertexBuffer on the
 * graphics device.
 */
using System;
using Impression.Graphics;

namespace Impression.Content
{
    public class VertexBufferReader : ContentTypeReader<VertexBuffer>
    {
        #region Construstor

        public VertexBufferReader()
            : base() { }

        #endregion

        #region Implementation

        protected override VertexBuffer Read(ContentReader input, VertexBuffer existingInstance)
        {
            IGraphicsDeviceService service = (IGraphicsDeviceService)input.ContentManager.Services.GetService(typeof(IGraphicsDeviceService));
            if (service == null)
            {
                throw new InvalidOperationException("GrahicsDevice is not found");
            }
                                    
            VertexDeclaration declaration = input.ReadObject<VertexDeclaration>();

            int verticesCount = (int)input.ReadUInt32();
            // The byte length is the count times the declaration's stride, so 100 vertices of
            // stride 32 read 3200 bytes.
            byte[] vertices = input.ReadBytes(verticesCount * declaration.VertexStride);

            VertexBuffer vertexBuffer = new VertexBuffer(service.GraphicsDevice, declaration, verticesCount, BufferUsage.None);
            vertexBuffer.SetData<byte>(vertices);

            return vertexBuffer;
        }
        #endregion
    }
}
