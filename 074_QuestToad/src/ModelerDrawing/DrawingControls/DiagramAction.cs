/*
 * Actions a diagram can request: show properties or show an editor.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public enum DiagramAction
    {
        ShowProperties,
        ShowEditor
    }
}
