/*
 * Builds a Sprite from compiled content by reading an external texture reference and then a
 * rectangle, in that stream order, and giving both with the graphics device to the Sprite
 * constructor.
 */
using System;

using Impression.Graphics;

namespace Impression.Content
{
    internal class SpriteReader : ContentTypeReader<Sprite>
    {
        #region Construstor

        public SpriteReader()
            : base() { }

        #endregion

        #region Implementation

        protected override Sprite Read(ContentReader input, Sprite existingInstance)
        {
            IGraphicsDeviceService service = (IGraphicsDeviceService)input.ContentManager.Services.GetService(typeof(IGraphicsDeviceService));
            // Fails early when no graphics device service is registered, since the sprite cannot
            // be built without a device.
            if (service == null)
            {
                throw new InvalidOperationException("GrahicsDevice is not found");
            }

            Texture2D texture = input.ReadExternalReference<Texture2D>();
            Rectangle rect = input.ReadRectangle();
            
            Sprite sprite = new Sprite(service.GraphicsDevice, texture, rect);
            sprite.Name = input.AssetName;

            return sprite;
        }

        #endregion
    }
}
