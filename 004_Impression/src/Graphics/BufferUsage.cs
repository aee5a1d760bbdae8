/*
 * Usage hint for buffers: no hint, or written but not read back.
 */
namespace Impression.Graphics
{
    public enum BufferUsage
    {
        None,
        WriteOnly,
    }
}
