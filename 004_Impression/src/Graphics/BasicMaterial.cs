namespace Impression.Graphics
{
    /// <summary>
    /// A material on a new BasicEffect.
    /// </summary>
    public class BasicMaterial : Material
    {
        public BasicMaterial(GraphicsDevice graphicsDevice)
            : base(graphicsDevice, new BasicEffect(graphicsDevice)) { }
    }
}
