/*
 * Where a marker element sits; central is 0, the default value.
 */
namespace UIMarker
{
    public enum UITargetMarkerElementPosition
    {
        central,
        top,
        bottom,
        left,
        right,
        topLeft,
        topRight,
        botLeft,
        botRight
    }
}
