/*
 * Two window kinds: the diagram itself or its properties window.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public enum WindowType
    {
        Diagram,
        Properties
    }
}
