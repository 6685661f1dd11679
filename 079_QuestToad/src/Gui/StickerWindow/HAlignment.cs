/*
 * Horizontal alignment options: Default, which is zero, Center, Left, Right, or Point.
 */
namespace Quest.Toad.Gui.StickerWindow
{
    public enum HAlignment
    {
        Default,
        Center,
        Left,
        Right,
        Point
    }
}
