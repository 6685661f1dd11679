/*
 * Handler signature for drawing a table column, given DrawTableColumnEventArgs.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public delegate void DrawTableColumnEventHandler(object sender, DrawTableColumnEventArgs e);
}
