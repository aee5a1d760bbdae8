/*
 * Presentation interval choices, valued 0 to 3 in declaration order.
 */
namespace Impression.Graphics
{
    public enum PresentInterval
    {
        Default = 0,
        One = 1,
        Two = 2,
        Immediate = 3,
    }
}
