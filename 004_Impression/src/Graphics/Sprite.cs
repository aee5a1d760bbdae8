/*
 * Ties one texture and a source rectangle within it to a device; only the name can change after
 * construction.
 */
namespace Impression.Graphics
{
    /// <summary>
    /// A rectangle of a texture.
    /// </summary>
    public class Sprite
    {
        public Sprite(GraphicsDevice graphicsDevice, Texture2D texture, Rectangle sourceRectangle)
        {
            GraphicsDevice = graphicsDevice;
            Texture = texture;
            SourceRectangle = sourceRectangle;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public Texture2D Texture { get; private set; }

        public Rectangle SourceRectangle { get; private set; }

        /// <summary>
        /// Name is optional and stays null unless a caller sets it.
        /// </summary>
        public string Name { get; set; }
    }
}
