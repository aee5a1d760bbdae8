/*
 * Creates an Effect from a length-prefixed block of compiled bytecode, using the graphics device
 * registered in the content manager's services, and names it after the asset being loaded.
 */
using System;
using Impression.Graphics;


namespace Impression.Content
{
    class EffectReader : ContentTypeReader<Effect>
    {
        public EffectReader()
        {
        }

        protected override Effect Read
            (ContentReader input, Effect existingInstance)
        {
            // Without a device service the load fails here, before any bytes are consumed.
            IGraphicsDeviceService gdService = (IGraphicsDeviceService)
                input.ContentManager.Services.GetService(typeof(IGraphicsDeviceService));
            if (gdService == null)
            {
                throw new InvalidOperationException("GrahicsDevice is not found");
            }

            // Read the bytecode length.
            int count = input.ReadInt32();

            // Read the bytecode bytes.
            byte[] code = input.ReadBytes(count);

            // Create and return the shader.
            return new Effect(gdService.GraphicsDevice, code) { Name = input.AssetName };
        }
    }
}
