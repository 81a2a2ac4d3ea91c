/*
 * Marker colour choices, numbered 0 to 5 in declared order.
 */
namespace UIMarker
{
    public enum UITargerMarkerColor
    {
        blue,
        red,
        yellow,
        orange,
        green,
        player
    }
}
