/*
 * Reads an index buffer record made of a width flag, a byte count and raw index bytes, then
 * uploads the bytes into a new IndexBuffer on the graphics device from the content manager's
 * services.
 */
using System;
using Impression.Graphics;

namespace Impression.Content
{
    public class IndexBufferReader : ContentTypeReader<IndexBuffer>
    {
        public IndexBufferReader()
        {
        }

        protected override IndexBuffer Read
            (ContentReader input, IndexBuffer existingInstance)
        {
            IGraphicsDeviceService gdService = (IGraphicsDeviceService)
                input.ContentManager.Services.GetService(typeof(IGraphicsDeviceService));
            if (gdService == null)
            {
                throw new InvalidOperationException("GrahicsDevice is not found");
            }

            bool isShort = input.ReadBoolean();
            int count = input.ReadInt32();

            // count is in bytes, so the index count divides it by the element size: 12 bytes give
            // 6 indices when 16-bit, or 3 when 32-bit.
            byte[] data = input.ReadBytes(count);

            // Assume BufferUsage.None
            IndexBuffer result = new IndexBuffer(gdService.GraphicsDevice,
                isShort ? IndexElementSize.SixteenBits : IndexElementSize.ThirtyTwoBits,
                count / (isShort ? 2 : 4), BufferUsage.None);
            result.SetData(data);
            return result;
        }
    }
}
