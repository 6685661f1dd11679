/*
 * Handler signature for drawing a table item, given DrawTableItemEventArgs.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public delegate void DrawTableItemEventHandler(object sender, DrawTableItemEventArgs e);
}
