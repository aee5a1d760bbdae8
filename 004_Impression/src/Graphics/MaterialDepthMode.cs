/*
 * How a material uses depth: the default, reading only, or not at all.
 */
namespace Impression.Graphics
{
    public enum MaterialDepthMode
    {
        Default,
        DepthRead,
        None
    }
}
