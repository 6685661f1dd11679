// Stand-in for DevExpress: paints a title bar element: its back colour over the bounds.
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraBars.Objects
{
    public class TitleBarElPainter
    {
        public virtual void Draw(GraphicsInfoArgs info, object viewInfo)
        {
            var el = viewInfo as TitleBarEl;
            if (el == null || info?.Cache == null) return;
            info.Cache.FillRectangle(el.BackColor, info.Bounds);
        }
    }
}
