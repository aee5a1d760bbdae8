/*
 * Which triangle winding is culled, or none.
 */
namespace Impression.Graphics
{
    public enum CullMode
    {
        None,
        CullClockwiseFace,
        CullCounterClockwiseFace,
    }
}
