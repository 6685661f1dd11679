// Stand-in for DevExpress: what a tab painter draws on.
using DevExpress.Utils.Drawing;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Drawing
{
    public class TabDrawArgs : GraphicsInfoArgs
    {
        public TabDrawArgs(GraphicsCache cache, BaseTabControlViewInfo viewInfo, System.Drawing.Rectangle bounds) : base(cache, bounds) { ViewInfo = viewInfo; }

        public BaseTabControlViewInfo ViewInfo { get; }
    }
}
