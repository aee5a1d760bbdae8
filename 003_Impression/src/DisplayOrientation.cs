/*
 * An enum with a single value, Default, for the display's orientation.
 */
namespace Impression
{
    public enum DisplayOrientation
    {
        Default
    }
}
