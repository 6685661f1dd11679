// Stand-in for DevExpress: paints a tab control's headers; the tab control here is a WinForms one that paints itself, so painters are kept but not called by it.
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Drawing
{
    public class BaseTabPainter
    {
        public BaseTabPainter(IXtraTab tabControl) { TabControl = tabControl; }

        public IXtraTab TabControl { get; }

        protected virtual void DrawHeaderPage(TabDrawArgs e, BaseTabRowViewInfo row, BaseTabPageViewInfo pInfo) { }
    }
}
