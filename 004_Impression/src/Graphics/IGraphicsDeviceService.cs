namespace Impression.Graphics
{
    /// <summary>
    /// Hands the game's graphics device to whoever needs it, such as the content readers.
    /// </summary>
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }
}
