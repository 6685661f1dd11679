/*
 * Handler signature for show-properties events, given ShowPropertiesEventArgs.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public delegate void ShowPropertiesEventHandler(object sender, ShowPropertiesEventArgs e);
}
