/*
 * Builds a BasicMaterial on the graphics device registered in the content manager's services, then
 * fills its BasicEffect from the stream in a fixed order. It reads a flag and, if the flag is set,
 * an external diffuse texture, then the diffuse color, two colors and a float that are dropped,
 * and finally alpha.
 */
using System;
using Impression.Graphics;

namespace Impression.Content
{
    public sealed class BasicMaterialReader : ContentTypeReader<BasicMaterial>
    {
        public BasicMaterialReader()
        {
        }

        protected override BasicMaterial Read
            (ContentReader input, BasicMaterial existingInstance)
        {
            IGraphicsDeviceService gdService = (IGraphicsDeviceService)
                input.ContentManager.Services.GetService(typeof(IGraphicsDeviceService));
            if (gdService == null)
            {
                throw new InvalidOperationException("GrahicsDevice is not found");
            }

            BasicMaterial material = new BasicMaterial(gdService.GraphicsDevice);
            BasicEffect basicEffect = material.Effect as BasicEffect;

            // Texture mapping (if any)
            bool dummy = input.ReadBoolean();
            if (dummy)
            {
                basicEffect.DiffuseMap = input.ReadExternalReference<Texture2D>();
                basicEffect.DiffuseMapEnabled = dummy;
            }

            basicEffect.DiffuseColor = input.ReadColor();
            // Skip values that are not used
            input.ReadColor();
            input.ReadColor();
            input.ReadSingle();
            // The dropped reads above keep the stream aligned, so alpha is taken from the last
            // float of the record.
            basicEffect.Alpha = input.ReadSingle(); 

            return material;
        }
    }
}
