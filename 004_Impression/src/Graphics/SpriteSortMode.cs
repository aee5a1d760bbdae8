/*
 * Ordering modes for sprite batches: deferred, immediate, by texture or by depth in either
 * direction.
 */
namespace Impression.Graphics
{
    public enum SpriteSortMode
    {
        Deferred,
        Immediate,
        Texture,
        BackToFront,
        FrontToBack,
    }
}
