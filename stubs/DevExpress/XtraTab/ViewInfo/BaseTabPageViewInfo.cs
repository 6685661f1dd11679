// Stand-in for DevExpress: where one page's header lies.
using System.Drawing;

namespace DevExpress.XtraTab.ViewInfo
{
    public class BaseTabPageViewInfo
    {
        public BaseTabPageViewInfo(XtraTabPage page) { Page = page; }

        public XtraTabPage Page { get; }
        public Rectangle Bounds { get; set; }
    }
}
