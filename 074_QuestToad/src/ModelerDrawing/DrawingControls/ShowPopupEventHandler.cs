/*
 * Handler signature for show-popup events, given the sender and ShowPopupEventArgs.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public delegate void ShowPopupEventHandler(object sender, ShowPopupEventArgs e);
}
