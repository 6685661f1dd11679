/*
 * Dock positions for an action; FromTop, FromBottom and FromRight share the values of Top, Bottom
 * and Right, so they compare equal to them.
 */
namespace Quest.Toad.ActionManagement
{
    public enum ActionDockLocation
    {
        Left,
        Right,
        Top,
        Bottom,
        Document,
        Floating,
        None,
        FromTop = Top,
        FromBottom = Bottom,
        FromRight = Right,
    }
}
