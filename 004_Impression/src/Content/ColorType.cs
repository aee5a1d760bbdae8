/*
 * Pixel color layouts; values skip 1 and 5, so a cast from a raw code may not match any member.
 */
namespace Impression.Content
{
    internal enum ColorType
    {
        Grayscale = 0,
        Rgb = 2,
        Palette = 3,
        GrayscaleWithAlpha = 4,
        RgbWithAlpha = 6,
    }
}
