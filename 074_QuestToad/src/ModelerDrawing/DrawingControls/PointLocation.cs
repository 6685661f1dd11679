/*
 * Hit-test results for a point on a diagram window: nothing, the title, body, icon, the close or
 * minimize button, or one of eight border zones.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public enum PointLocation
    {
        Unknown,
        
        Title,
        Body,
        Icon,
        ButtonClose,
        ButtonMinimize,

        BorderLeftTop,
        BorderTop,
        BorderRightTop,
        BorderRight,
        BorderRightBottom,
        BorderBottom,
        BorderLeftBottom,
        BorderLeft
    }
}
