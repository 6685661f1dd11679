// Stand-in for DevExpress: paints tab headers in the Windows XP style.
namespace DevExpress.XtraTab.Drawing
{
    public class WindowsXPTabPainter : BaseTabPainter
    {
        public WindowsXPTabPainter(IXtraTab tabControl) : base(tabControl) { }
    }
}
