/*
 * Write options when setting buffer data: none, discard or no overwrite.
 */
namespace Impression.Graphics
{
    public enum SetDataOptions
    {
        None,
        Discard,
        NoOverwrite,
    }
}
