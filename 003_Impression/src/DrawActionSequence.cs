/*
 * Picks whether a custom draw action runs before, after or instead of the device step.
 */
namespace Impression
{
    public enum DrawActionSequence
    {
        Before,
        After,
        Replace
    }
}
