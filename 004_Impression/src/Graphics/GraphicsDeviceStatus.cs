/*
 * Graphics device states: working, lost, or lost and not yet reset.
 */
namespace Impression.Graphics
{
    public enum GraphicsDeviceStatus
    {
        Normal,
        Lost,
        NotReset,
    }
}
