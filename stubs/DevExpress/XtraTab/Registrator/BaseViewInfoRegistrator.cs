// Stand-in for DevExpress: a paint style of the tab control: it makes the style's painter.
using DevExpress.XtraTab.Drawing;

namespace DevExpress.XtraTab.Registrator
{
    public class BaseViewInfoRegistrator
    {
        public virtual string ViewName => GetType().Name.Replace("ViewInfoRegistrator", "");
        public virtual BaseTabPainter CreatePainter(IXtraTab tabControl) => new BaseTabPainter(tabControl);
    }
}
