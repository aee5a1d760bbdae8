namespace Impression.Graphics
{
    /// <summary>
    /// How a texture is sampled; SamplerBuffer names it, and it holds nothing yet.
    /// </summary>
    public class SamplerState
    {
    }
}
