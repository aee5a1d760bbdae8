/*
 * Whether state is saved, or not saved.
 */
namespace Impression.Graphics
{
    public enum SaveStateMode
    {
        None,
        SaveState,
    }
}
