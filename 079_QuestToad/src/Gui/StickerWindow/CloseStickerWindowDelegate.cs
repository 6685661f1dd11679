/*
 * Callback that receives the typed client control and a CloseState; Show uses it as
 * afterCloseMethod.
 */
namespace Quest.Toad.Gui.StickerWindow
{
    public delegate void CloseStickerWindowDelegate<T>(T control, CloseState closeState);
}
