// Stand-in for DevExpress: the Windows XP paint style of the tab control.
using DevExpress.XtraTab.Drawing;

namespace DevExpress.XtraTab.Registrator
{
    public class WindowsXPViewInfoRegistrator : BaseViewInfoRegistrator
    {
        public override BaseTabPainter CreatePainter(IXtraTab tabControl) => new WindowsXPTabPainter(tabControl);
    }
}
