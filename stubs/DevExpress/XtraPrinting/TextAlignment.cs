// Stand-in for DevExpress: enum TextAlignment (printing and export).
namespace DevExpress.XtraPrinting
{
    public enum TextAlignment
    {
        TopLeft, TopCenter, TopRight, TopJustify, MiddleLeft, MiddleCenter, MiddleRight, MiddleJustify, BottomLeft, BottomCenter, BottomRight, BottomJustify
    }
}
