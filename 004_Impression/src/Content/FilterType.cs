/*
 * Per-row filter kinds, numbered 0 through 4 in declaration order.
 */
namespace Impression.Content
{
    internal enum FilterType
    {
        None = 0,
        Sub = 1,
        Up = 2,
        Average = 3,
        Paeth = 4,
    }
}
