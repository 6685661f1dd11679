/*
 * Two diagram modes, Query and Design; Query is the default value 0.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public enum DiagramMode
    {
        Query,
        Design
    }
}
