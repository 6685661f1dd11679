// Stand-in for DevExpress: the painter custom-draw handlers call to draw a grid element as the grid
// would (the WinForms grid's own painting of that header or indicator cell).
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Drawing
{
    public class GridDefaultPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            if (e is GridColumnInfoArgs h) h.PaintDefault();
            else if (e is IndicatorObjectInfoArgs i) i.PaintDefault();
            else base.DrawObject(e);
        }
    }
}
