/*
 * Fog settings an effect exposes: an on switch, a color, and start and end distances.
 */
namespace Impression.Graphics
{
    public interface IEffectFog
    {
        bool FogEnabled { get; set; }
        Vector3 FogColor { get; set; }
        float FogEnd { get; set; }
        float FogStart { get; set; }
    }
}
