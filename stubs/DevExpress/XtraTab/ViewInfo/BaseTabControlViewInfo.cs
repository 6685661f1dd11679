// Stand-in for DevExpress: where the tab control's header and pages lie (read from the WinForms tab strip).
using System.Drawing;

namespace DevExpress.XtraTab.ViewInfo
{
    public class BaseTabControlViewInfo
    {
        public BaseTabControlViewInfo(XtraTabControl tabControl) { TabControl = tabControl; }

        public XtraTabControl TabControl { get; }
        public XtraTabPage SelectedTabPage => TabControl?.SelectedTabPage;
        public BaseTabHeaderViewInfo HeaderInfo => new BaseTabHeaderViewInfo(TabControl);
    }
}
