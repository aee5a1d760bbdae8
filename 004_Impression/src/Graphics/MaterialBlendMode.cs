/*
 * How a material treats alpha: opaque, transparent, cutout or fade.
 */
namespace Impression.Graphics
{
    public enum MaterialBlendMode
    {
        Opaque,
        Transparent,
        Cutout,
        Fade,
    }
}
