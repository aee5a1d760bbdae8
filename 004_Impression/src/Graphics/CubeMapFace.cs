/*
 * The six faces of a cube map, a positive and negative one per axis.
 */
namespace Impression.Graphics
{
    public enum CubeMapFace
    {
        PositiveX,
        NegativeX,
        PositiveY,
        NegativeY,
        PositiveZ,
        NegativeZ,
    }
}
