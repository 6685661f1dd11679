// Stand-in for DevExpress: where the tab control's header lies.
using System.Drawing;

namespace DevExpress.XtraTab.ViewInfo
{
    public class BaseTabHeaderViewInfo
    {
        public BaseTabHeaderViewInfo(XtraTabControl tabControl)
        {
            if (tabControl == null) return;
            var d = tabControl.DisplayRectangle;
            switch (tabControl.HeaderLocation)
            {
                case TabHeaderLocation.Bottom: Bounds = new Rectangle(0, d.Bottom, tabControl.Width, tabControl.Height - d.Bottom); break;
                case TabHeaderLocation.Left: Bounds = new Rectangle(0, 0, d.Left, tabControl.Height); break;
                case TabHeaderLocation.Right: Bounds = new Rectangle(d.Right, 0, tabControl.Width - d.Right, tabControl.Height); break;
                default: Bounds = new Rectangle(0, 0, tabControl.Width, d.Top); break;
            }
        }

        public Rectangle Bounds { get; }
    }
}
