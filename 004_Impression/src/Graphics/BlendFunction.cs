/*
 * Operations that combine source and destination colors when blending.
 */
namespace Impression.Graphics
{
    public enum BlendFunction
    {
        Add,
        Subtract,
        ReverseSubtract,
        Max,
        Min,
    }
}
