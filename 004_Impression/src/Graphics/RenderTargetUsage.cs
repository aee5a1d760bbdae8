/*
 * What happens to a render target's contents: they are discarded, preserved or left to the
 * platform.
 */
namespace Impression.Graphics
{
    public enum RenderTargetUsage
    {
        DiscardContents,
        PreserveContents,
        PlatformContents,
    }
}
