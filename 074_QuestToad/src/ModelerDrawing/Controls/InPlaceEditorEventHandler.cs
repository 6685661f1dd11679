/*
 * Handler signature for in-place editor events, given the sender and InPlaceEditorEventArgs.
 */
namespace Quest.Toad.ModelerDrawing.Controls
{
    public delegate void InPlaceEditorEventHandler(object sender, InPlaceEditorEventArgs e);
}
