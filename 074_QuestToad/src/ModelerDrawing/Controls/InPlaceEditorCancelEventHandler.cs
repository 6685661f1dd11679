/*
 * Handler signature for in-place editor events that carry cancel arguments.
 */
namespace Quest.Toad.ModelerDrawing.Controls
{
    public delegate void InPlaceEditorCancelEventHandler(object sender, InPlaceEditorCancelEventArgs e);
}
