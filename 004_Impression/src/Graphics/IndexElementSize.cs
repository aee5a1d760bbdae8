/*
 * Width of each index entry: 16 or 32 bits.
 */
namespace Impression.Graphics
{
    public enum IndexElementSize
    {
        SixteenBits,
        ThirtyTwoBits,
    }
}
