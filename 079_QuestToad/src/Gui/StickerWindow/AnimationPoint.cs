/*
 * Reference points for an animation: default, none, mouse location, or one of the parent's
 * corners.
 */
namespace Quest.Toad.Gui.StickerWindow
{
    public enum AnimationPoint
    {
        Default,
        None,
        MouseLocation,
        ParentTopLeftCorner,
        ParentTopRightCorner,
        ParentBottomLeftCorner,
        ParentBottomRightCorner
    }
}
