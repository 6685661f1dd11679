/*
 * Handler signature for show-help events, given the sender and ShowHelpEventArgs.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public delegate void ShowHelpEventHandler(object sender, ShowHelpEventArgs e);
}
