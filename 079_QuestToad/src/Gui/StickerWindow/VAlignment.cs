/*
 * Vertical alignment options: Default, which is zero, Center, Top, Bottom, or Point.
 */
namespace Quest.Toad.Gui.StickerWindow
{
    public enum VAlignment
    {
        Default,
        Center,
        Top,
        Bottom,
        Point
    }
}
