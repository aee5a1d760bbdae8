/*
 * Projection, view and world matrices an effect exposes for reading and writing.
 */
namespace Impression.Graphics
{
    public interface IEffectMatrices
    {
        Matrix Projection { get; set; }
        Matrix View { get; set; }
        Matrix World { get; set; }
    }
}
